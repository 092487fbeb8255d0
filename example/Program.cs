/*
 * Console entry point: the first argument picks the category, the second picks exam, ticket or
 * theme mode, and the third gives the ticket or theme number. The loaded set is then printed.
 */
namespace Example
{
    using System;
    using WpfControlLibrary;

    /// <summary>
    /// Пример: Example (AB|CD) (exam | ticket N | theme N) - выводит набор вопросов на консоль.
    /// </summary>
    public class Program
    {
        public static void Main(string[] args)
        {
            // Enum.Parse here is case-sensitive and throws on an unknown category name, and a
            // missing argument throws before anything loads.
            Categor categor = (Categor)Enum.Parse(typeof(Categor), args[0]);
            TextManager textManager = new TextManager();
            switch (args[1])
            {
                case "exam":
                    textManager.ExamText(categor);
                    break;
                case "ticket":
                    textManager.TicketText(int.Parse(args[2]), categor);
                    break;
                case "theme":
                    textManager.ThemeText(int.Parse(args[2]), categor);
                    break;
            }
            textManager.ShowConsole();
        }
    }
}
