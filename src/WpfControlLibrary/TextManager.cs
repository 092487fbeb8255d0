/*
 * Loads exam questions and their answers from an Access database through OLE DB and keeps them as
 * records for display. The constructor reads the sorted list of themes. ExamText and TicketText
 * build a list of question IDs of the form ticket_question and pass it to FillQuestions, while
 * ThemeText selects every question of one theme. For category CD, questions from the CD tables
 * replace the AB questions that share their ID, together with their answers. After a successful
 * load FieldsExecuted is called, and GetDocument and ShowConsole then read the per-question
 * arrays. Three comparers order records by theme number, by question then ticket, or by question
 * then answer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Documents;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Text;
using System.Windows;

namespace WpfControlLibrary
{
    public partial class TextManager
    {
        // ПОЛЯ
        private Categor categor;
        /// <summary>
        /// The four counts come from ExamParameters. countThemes is replaced by the number of
        /// themes found in the database when the object is built.
        /// </summary>
        private int countQueryes = (int)ExamParameters.CountQuestions; // Число вопросов в одном билете
        private int countTickets = (int)ExamParameters.CountTickets; // Число билетов всего
        private int countThemeableBlock = (int)ExamParameters.CountThemeableBlock; // Число тематических блоков в одном билете
        private int countThemes = (int)ExamParameters.CountThemes; // Число тематических блоков всего
        /// <summary>
        /// FillQuestions and ThemeText rebuild all four lists on each call. The CD lists stay empty
        /// unless the category is CD and the CD tables have matching rows.
        /// </summary>
        private List<DbDataRecord> listQuestions; // Записи вопросов
        private List<DbDataRecord> listAnswers; // Записи ответов
        private List<DbDataRecord> listQuestionsCD; // Записи вопросов ФКБД
        private List<DbDataRecord> listAnswersCD; // Записи ответов ФКБД
        /// <summary>
        /// Each loader resets this to 0 first, and ShowConsole prints only this many entries.
        /// </summary>
        private int count; // Количество вопросов
        private string[] queryID; // ID вопросов
        private string[] query; // Вопросы
        private string[] correctAnswer; // Номер правильного ответа
        private string[] comment; // Комментарий к правильному ответу
        private string[] numberTheme; // Номер темы
        /// <summary>
        /// answers[i] holds the answer texts of question i in the order GetDocument lists them.
        /// </summary>
        private string[][] answers; // Ответы
        private string[] themes;
        // СВОЙСТВА
        public Categor Categor 
        {
            get { return categor; }
        }
        public int Count
        {
            get { return count; }
        }
        public string[] QueryID
        {
            get { return queryID; }
        }
        public string[] Query
        {
            get { return query; }
        }
        public string[] CorrectAnswer
        {
            get { return correctAnswer; }
        }
        public string[] Comment
        {
            get { return comment; }
        }
        public string[] NumberTheme
        {
            get { return numberTheme; }
        }
        public string[][] Answers
        {
            get { return answers; }
        }
        public string[] Themes
        {
            get { return themes; }
        }
        // МЕТОДЫ
        public TextManager()
        {
            // Themes load at construction, so creating a TextManager needs the database to be
            // reachable, and ThemeText checks its argument against this list.
            FillThemes();
        }
        // Формирует и возвращает поток документа с содержимым вопроса
        public FlowDocument GetDocument(int index)
        {
            // index is 0-based and has to be within the per-question arrays. The document holds a
            // centered bold question, a bold information line and a numbered list of answers.
            FlowDocument flowDoc = new FlowDocument();
            Paragraph p = new Paragraph();
            p.TextAlignment = TextAlignment.Center;
            Run run = new Run(query[index]);
            Bold bold = new Bold(run);
            p.Inlines.Add(bold);
            p.Inlines.Add(new LineBreak());
            run = new Run();
            // For index 0 with QueryID 3_1 the line starts "1)  3_1" and goes on with the correct
            // answer number, the theme number and the total count.
            run.Text = (index + 1) + ")  " + queryID[index] + ", ответ " + correctAnswer[index] + ", тема " +
                numberTheme[index] + ", всего вопросов " + count;
            bold = new Bold(run);
            p.Inlines.Add(bold);
            flowDoc.Blocks.Add(p);
            List list = new List();
            // Decimal markers number the answers from 1.
            list.MarkerStyle = TextMarkerStyle.Decimal;
            for (int i = 0; i < answers[index].Length; i++)
            {
                list.ListItems.Add(new ListItem(new Paragraph(new Run(answers[index][i]))));
            }
            flowDoc.Blocks.Add(list);
            return flowDoc;
        }
        // Заполняет темы
        private void FillThemes()
        {
            OleDbCommand cmd = new OleDbCommand();
            cmd.CommandType = CommandType.Text;
            OleDbConnection conn = new OleDbConnection(ConnectionString());
            cmd.Connection = conn;
            // DISTINCT gives one row for each theme value.
            cmd.CommandText = "SELECT DISTINCT Theme FROM QuestionsAB";
            conn.Open();
            List<DbDataRecord> list = new List<DbDataRecord>();
            // With CloseConnection, closing the reader also closes the connection.
            OleDbDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
            foreach (DbDataRecord rec in reader)
                list.Add(rec);
            // Themes sort as numbers, so 9 comes before 10. ComparerThemes throws if a theme is
            // not an integer.
            list.Sort(new ComparerThemes());
            countThemes = list.Count;
            themes = new string[list.Count];
            for (int i = 0; i < list.Count; i++)
            {
                // Values are trimmed so that ThemeText can match theme.ToString() exactly, e.g. "7
                // " becomes "7".
                themes[i] = list[i][0].ToString().Trim();
            }
        }
        // Возвращает строку подключения к базе данных
        private string ConnectionString()
        {
            string connectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Jet OLEDB:Engine Type=5;Data Source=";
            // The path is built from the process's current directory, not the executable's folder,
            // so Exam.mdb has to sit in a Data folder under the working directory.
            string path = Environment.CurrentDirectory + @"\Data\";
            return connectionString + path + @"Exam.mdb";
        }
        // Формирует вопросы для экзамена, указанной категории
        public void ExamText(Categor categor)
        {
            count = 0;
            queryID = new string[countQueryes];
            Random rand = new Random();
            int ticket = 0;
            for (int i = 0; i < queryID.Length; i++)
            {
                // A new random ticket is drawn at the start of each block of countThemeableBlock
                // questions, so every question in a block comes from the same ticket. With a block
                // size of 5 and draws of 7 then 3, the IDs begin 7_1 to 7_5 and then 3_6.
                if (i % countThemeableBlock == 0)
                {
                    // The upper bound of Random.Next is exclusive, so tickets run from 1 to
                    // countTickets inclusive.
                    ticket = rand.Next(1, countTickets + 1);
                }
                // Question numbers count across the whole exam, not per ticket, so position i
                // always gets number i + 1.
                queryID[i] = ticket.ToString() + '_' + (i + 1).ToString();
            }
            this.categor = categor;
            FillQuestions();
        }
        // Формирует вопросы указанного билета, указанной категории
        public void TicketText(int ticket, Categor categor)
        {
            count = 0;
            // An out-of-range ticket falls back to 1, e.g. both 0 and countTickets + 1 load ticket
            // 1.
            ticket = ticket > 0 && ticket <= countTickets ? ticket : 1;
            queryID = new string[countQueryes];
            for (int i = 0; i < queryID.Length; i++)
            {
                queryID[i] = ticket.ToString() + '_' + (i + 1).ToString();
            }
            this.categor = categor;
            FillQuestions();
        }
        // Формирует тематические вопросы указанной категории
        public void ThemeText(int theme, Categor categor)
        {
            count = 0;
            // The match is exact against the trimmed theme strings. An unknown theme returns with
            // count at 0 and leaves the arrays and lists from the previous load unchanged.
            string result = Array.Find(themes, lst => lst == theme.ToString());
            if (result == null)
                return;
            this.categor = categor;
            // Выборка записей В И
            listQuestions = new List<DbDataRecord>();
            listAnswers = new List<DbDataRecord>();
            listQuestionsCD = new List<DbDataRecord>();
            listAnswersCD = new List<DbDataRecord>();
            OleDbCommand cmd = new OleDbCommand();
            cmd.CommandType = CommandType.Text;
            OleDbConnection conn = new OleDbConnection(ConnectionString());
            cmd.Connection = conn;
            // The ? is a positional OLE DB placeholder, filled from Parameters in order, so the
            // unnamed parameter below supplies it.
            StringBuilder sb = new StringBuilder("SELECT * FROM QuestionsAB WHERE Theme = ?");
            cmd.Parameters.Add(new OleDbParameter());
            cmd.Parameters[0].Value = theme.ToString();
            using (conn)
            {
                cmd.CommandText = sb.ToString();
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                foreach (DbDataRecord rec in reader)
                {
                    listQuestions.Add(rec);
                }
                // Цикл добавления записей вопросов -----------------------------
                int remainingEntries = listQuestions.Count;
                int i = 0;
                // Answers are fetched in batches of at most countQueryes IDs, each batch being one
                // query with a parameter per ID. With countQueryes 20 and 45 questions the batches
                // hold 20, 20 and 5, and remainingEntries goes 45, 25, 5, -15.
                while (remainingEntries > 0)
                {
                    // Takes a full batch while at least countQueryes IDs remain, and otherwise
                    // only the remainder.
                    int part = remainingEntries / countQueryes > 0 ? countQueryes : remainingEntries;
                    sb = new StringBuilder("SELECT * FROM AnswersAB WHERE ");
                    // Clearing the parameters makes each batch's placeholders line up with its own
                    // values only.
                    cmd.Parameters.Clear();
                    for (int j = 0; j < part; j++)
                    {
                        sb.Append("(QueryID = ?) OR ");
                        cmd.Parameters.Add(new OleDbParameter());
                        // i keeps counting across batches, so each question ID is sent exactly
                        // once.
                        cmd.Parameters[j].Value = listQuestions[i++]["QueryID"];
                    }
                    // Only the last OR is removed, leaving a trailing space, so "(QueryID = ?) OR
                    // (QueryID = ?) OR " becomes a valid two-term condition.
                    sb.Replace("OR", String.Empty, sb.ToString().LastIndexOf("OR"), "OR".Length);
                    cmd.CommandText = sb.ToString();
                    conn.Open();
                    reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                    foreach (DbDataRecord rec in reader)
                    {
                        listAnswers.Add(rec);
                    }
                    remainingEntries -= countQueryes;
                }
                // --------------------------------------------------------------
                if (categor == Categor.CD)
                {
                    // The same theme filter is run against the CD question table, and nothing
                    // changes if it returns no rows.
                    sb = new StringBuilder("SELECT * FROM QuestionsCD WHERE Theme = ?");
                    cmd.Parameters.Clear();
                    cmd.Parameters.Add(new OleDbParameter());
                    cmd.Parameters[0].Value = theme.ToString();
                    cmd.CommandText = sb.ToString();
                    conn.Open();
                    reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                    if (reader.HasRows)
                    {
                        // Фиксируем в поток записи REK-а по теме
                        foreach (DbDataRecord rec in reader)
                        {
                            listQuestionsCD.Add(rec);
                        }
                        // Цикл добавления записей вопросов -------------------
                        remainingEntries = listQuestionsCD.Count;
                        i = 0;
                        while (remainingEntries > 0)
                        {
                            // This uses the same batching as the AB answers, now over the CD
                            // question IDs.
                            int part = remainingEntries / countQueryes > 0 ? countQueryes : remainingEntries;
                            sb = new StringBuilder("SELECT * FROM AnswersCD WHERE ");
                            cmd.Parameters.Clear();
                            for (int j = 0; j < part; j++)
                            {
                                sb.Append("(QueryID = ?) OR ");
                                cmd.Parameters.Add(new OleDbParameter());
                                cmd.Parameters[j].Value = listQuestionsCD[i++]["QueryID"];
                            }
                            sb.Replace("OR", String.Empty, sb.ToString().LastIndexOf("OR"), "OR".Length);
                            cmd.CommandText = sb.ToString();
                            conn.Open();
                            reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                            foreach (DbDataRecord rec in reader)
                            {
                                listAnswersCD.Add(rec);
                            }
                            remainingEntries -= countQueryes;
                        }
                        // ----------------------------------------------------
                        // Заменяем вопросы ФКБД тематическими
                        foreach (var rec in listQuestionsCD)
                        {
                            // Each CD question replaces the AB question with the same trimmed
                            // QueryID and moves to the end of listQuestions. Its AB answers are
                            // dropped and its CD answers are appended. Here a CD question with no
                            // AB match is still added, because Remove of the null that Find
                            // returns just returns false.
                            var item = listQuestions.Find(lst => lst["QueryID"].ToString().Trim() == rec["QueryID"].ToString().Trim());
                            listQuestions.Remove(item);
                            listQuestions.Add(rec);
                            listAnswers.RemoveAll(lst => lst["QueryID"].ToString().Trim() == rec["QueryID"].ToString().Trim());
                            var newAnswers = listAnswersCD.FindAll(lst => lst["QueryID"].ToString().Trim() == rec["QueryID"].ToString().Trim());
                            listAnswers.AddRange(newAnswers);
                        }
                    }
                }
                // This runs inside the using block, after all four lists are final.
                FieldsExecuted();
            }
        }
        // Формирует вопросы
        private void FillQuestions()
        {
            // Выборка записей В И
            listQuestions = new List<DbDataRecord>();
            listAnswers = new List<DbDataRecord>();
            listQuestionsCD = new List<DbDataRecord>();
            listAnswersCD = new List<DbDataRecord>();
            //записи которые надо вывести в поток читателя
            OleDbCommand cmd = new OleDbCommand();
            cmd.CommandType = CommandType.Text;
            OleDbConnection conn = new OleDbConnection(ConnectionString());
            cmd.Connection = conn;
            // The query holds one OR term and one parameter for each entry of queryID, and the
            // same text and parameters are reused for the other three tables below.
            StringBuilder sb = new StringBuilder("SELECT * FROM QuestionsAB WHERE ");
            for (int i = 0; i < queryID.Length; i++)
            {
                sb.Append("(QueryID = ?) OR ");
                cmd.Parameters.Add(new OleDbParameter());
                cmd.Parameters[i].Value = queryID[i];
            }
            // As in ThemeText, only the final OR is cut.
            sb.Replace("OR", String.Empty, sb.ToString().LastIndexOf("OR"), "OR".Length);
            using (conn)
            {
                cmd.CommandText = sb.ToString();
                conn.Open();
                OleDbDataReader reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                foreach (DbDataRecord rec in reader)
                {
                    listQuestions.Add(rec);
                }
                // Only the table name changes, so the WHERE clause and the parameters stay the
                // same and the answers match exactly the same IDs. Each Replace looks for the name
                // left by the one before it, so these swaps have to stay in this order.
                sb.Replace("QuestionsAB", "AnswersAB");
                cmd.CommandText = sb.ToString();
                conn.Open();
                reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                foreach (DbDataRecord rec in reader)
                {
                    listAnswers.Add(rec);
                }
                // CD questions that share an ID with the selected ones replace the AB versions
                // below.
                if (categor == Categor.CD) // REK по категории CD
                {
                    sb.Replace("AnswersAB", "QuestionsCD");
                    cmd.CommandText = sb.ToString();
                    conn.Open();
                    reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                    if (reader.HasRows)
                    {
                        foreach (DbDataRecord rec in reader)
                        {
                            listQuestionsCD.Add(rec);
                        }
                        sb.Replace("QuestionsCD", "AnswersCD");
                        cmd.CommandText = sb.ToString();
                        conn.Open();
                        reader = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                        foreach (DbDataRecord rec in reader)
                        {
                            listAnswersCD.Add(rec);
                        }
                        foreach (var rec in listQuestionsCD)
                        {
                            var item = listQuestions.Find(lst => lst["QueryID"].ToString().Trim() == rec["QueryID"].ToString().Trim());
                            // Unlike ThemeText, this skips a CD record that has no AB counterpart.
                            if (item != null)
                            {
                                listQuestions.Remove(item);
                                listQuestions.Add(rec);
                                listAnswers.RemoveAll(lst => lst["QueryID"].ToString().Trim() == rec["QueryID"].ToString().Trim());
                                var newAnswers = listAnswersCD.FindAll(lst => lst["QueryID"].ToString().Trim() == rec["QueryID"].ToString().Trim());
                                listAnswers.AddRange(newAnswers);
                            }
                        }
                    }
                }
                FieldsExecuted();
            }
        }
        // Пользовательское событие
        public event EventHandler newQuestions;
        // Вывод данных на консоль
        public void ShowConsole()
        {
            // Each entry prints its ID and question, its numbered answers, its theme, and its
            // comment with the correct answer.
            for (int i = 0; i < count; i++)
            {
                Console.WriteLine("{0}\t{1}", queryID[i], query[i]);
                for (int j = 0; j < answers[i].Length; j++)
                {
                    Console.WriteLine("\t{0}. {1}", j + 1, answers[i][j]);
                }
                Console.WriteLine("Theme: {0}", numberTheme[i]);
                Console.WriteLine("Comment: {0} (Правильный ответ: {1})", Comment[i], correctAnswer[i]);
                Console.WriteLine("------------------------------------------------------------------------");
            }
        }
    }
    // ComparerThemes
    class ComparerThemes : IComparer<DbDataRecord>
    {
        public int Compare(DbDataRecord x, DbDataRecord y)
        {
            // The theme is the first column. It is trimmed and then parsed, so a non-numeric value
            // throws FormatException.
            string str = x[0].ToString().Trim();// 1
            int first = int.Parse(str);
            str = y[0].ToString().Trim();// 1
            int second = int.Parse(str);

            // Comparing as numbers puts "9" before "10", which a string comparison would reverse.
            if (first < second)
                return -1;
            else if (first == second)
                return 0;
            else
                return 1;
        }
    }
    // ComparerQuestions
    class ComparerQuestions : IComparer<DbDataRecord>
    {
        // 1) сравнение по номеру вопроса (после "_"), по возрастанию
        // 2) при равных номерах вопроса, сравнение по номеру билета (до "_"), по возрастанию
        public int Compare(DbDataRecord x, DbDataRecord y)
        {
            // QueryID has the form ticket_question, and the part after '_' is the question number,
            // e.g. 12 for "3_12".
            string str = x["QueryID"].ToString().Trim();// 1
            str = str.Substring(str.IndexOf('_') + 1);
            int first = int.Parse(str);
            str = y["QueryID"].ToString().Trim();// 1
            str = str.Substring(str.IndexOf('_') + 1);
            int second = int.Parse(str);

            str = x["QueryID"].ToString().Trim();// 2
            // The part before '_' is the ticket, e.g. 3 for "3_12". An ID without '_' makes
            // IndexOf return -1, and Substring then throws.
            str = str.Substring(0, str.IndexOf('_'));
            int firstTicket = int.Parse(str);
            str = y["QueryID"].ToString().Trim();// 2
            str = str.Substring(0, str.IndexOf('_'));
            int secondTicket = int.Parse(str);

            // "7_3" against "2_3" ties on question 3, and ticket 7 > 2 gives 1. "1_10" against
            // "5_2" gives 1 because 10 > 2, whatever the tickets, so records group by question
            // number.
            if (first < second)
                return -1;
            else if (first == second)
            {
                if (firstTicket < secondTicket)
                    return -1;
                else if (firstTicket == secondTicket)
                    return 0;
                else
                    return 1;
            }
            else
                return 1;
        }
    }
    // ComparerAnswers
    class ComparerAnswers : IComparer<DbDataRecord>
    {
        // 1) сравнение по номеру вопроса (после "_"), по возрастанию
        // 2) при равных номерах вопроса, сравнение "AnswerID", по возрастанию
        public int Compare(DbDataRecord x, DbDataRecord y)
        {
            // The ticket part is ignored, so answers to question 3 of different tickets compare
            // only by AnswerID.
            string str = x["QueryID"].ToString().Trim();
            str = str.Substring(str.IndexOf('_') + 1);
            int first = int.Parse(str);
            str = y["QueryID"].ToString().Trim();
            str = str.Substring(str.IndexOf('_') + 1);
            int second = int.Parse(str);

            // AnswerID has to parse as an integer, and answer 2 then sorts before answer 10.
            str = x["AnswerID"].ToString().Trim();
            int firstAnswer = int.Parse(str);
            str = y["AnswerID"].ToString().Trim();
            int secondAnswer = int.Parse(str);

            if (first < second)
                return -1;
            else if (first == second)
            {
                if (firstAnswer < secondAnswer)
                    return -1;
                else if (firstAnswer == secondAnswer)
                    return 0;
                else
                    return 1;
            }
            else
                return 1;
        }
    }
}
