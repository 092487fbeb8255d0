/*
 * Tests TextManager against the database from ExamDatabase, which all tests in the class share,
 * while xUnit builds a new TextManager for each test. Expected values are recomputed from the
 * formulas that generated Data/Exam.sql, so each loaded question is checked field by field against
 * its ticket and question number.
 */
namespace WpfControlLibrary.Tests
{
    using System.Linq;
    using Xunit;

    // Вопрос q билета t в Data/Exam.sql: тема (t + 3q) % 28 + 1, ответ (t + q) % 3 + 1,
    // 3 ответа AB; вопросы 10 и 20 в категории CD свои, с 4 ответами и ответом 4.
    public class TextManagerTests : IClassFixture<ExamDatabase>
    {
        private TextManager textManager = new TextManager();

        private static int Theme(int ticket, int question)
        {
            // For example, ticket 12, question 1 gives (12 + 3) % 28 + 1 = 16.
            return (ticket + 3 * question) % 28 + 1;
        }

        // Проверяет вопрос index: текст, ответы по AnswerID, ответ, комментарий и тему
        private void AssertQuestion(int index, int ticket, int question, Categor categor)
        {
            string id = ticket + "_" + question;
            // Only questions 10 and 20 differ between categories; for ticket 12, question 10 under
            // CD, the expected text ends in " (CD)", with four answers and answer "4".
            bool cd = categor == Categor.CD && question % 10 == 0;
            string suffix = cd ? " (CD)" : " (AB)";
            string correct = cd ? "4" : ((ticket + question) % 3 + 1).ToString();
            Assert.Equal(id, textManager.QueryID[index]);
            Assert.Equal("Билет " + ticket + ", вопрос " + question + suffix, textManager.Query[index]);
            Assert.Equal(Enumerable.Range(1, cd ? 4 : 3).Select(a => "Ответ " + a + " на " + id + suffix),
                textManager.Answers[index]);
            Assert.Equal(correct, textManager.CorrectAnswer[index]);
            Assert.Equal("Правильный ответ " + correct + suffix, textManager.Comment[index]);
            Assert.Equal(Theme(ticket, question).ToString(), textManager.NumberTheme[index]);
        }

        [Fact]
        public void ThemesAreSortedAsNumbers()
        {
            // Numeric order puts "10" after "9", which plain string order would not.
            Assert.Equal(Enumerable.Range(1, 28).Select(t => t.ToString()), textManager.Themes);
        }

        [Theory]
        [InlineData(Categor.AB)]
        [InlineData(Categor.CD)]
        public void TicketTextGivesTicketInQuestionOrder(Categor categor)
        {
            textManager.TicketText(12, categor);
            // A ticket holds 20 questions in both categories.
            Assert.Equal(20, textManager.Count);
            for (int i = 0; i < 20; i++)
                AssertQuestion(i, 12, i + 1, categor);
        }

        [Fact]
        public void TicketOutsideRangeGivesFirstTicket()
        {
            // Tickets run from 1 to 40, so both 41 and 0 fall outside that range and load ticket
            // 1.
            textManager.TicketText(41, Categor.AB);
            Assert.Equal("1_1", textManager.QueryID[0]);
            textManager.TicketText(0, Categor.AB);
            Assert.Equal("1_20", textManager.QueryID[19]);
        }

        [Fact]
        public void ExamTextTakesEachBlockOfFiveFromOneTicket()
        {
            textManager.ExamText(Categor.AB);
            Assert.Equal(20, textManager.Count);
            for (int i = 0; i < 20; i++)
            {
                string[] parts = textManager.QueryID[i].Split('_');
                // i - i % 5 is the first index of i's block of five (for example, 7 - 2 = 5), so
                // every block shares its first question's ticket while question numbers still run
                // from 1 to 20.
                Assert.Equal(textManager.QueryID[i - i % 5].Split('_')[0], parts[0]);
                AssertQuestion(i, int.Parse(parts[0]), i + 1, Categor.AB);
            }
        }

        [Theory]
        [InlineData(Categor.AB)]
        [InlineData(Categor.CD)]
        public void ThemeTextGivesThemeByQuestionThenTicket(Categor categor)
        {
            // В теме 5 больше 20 вопросов (ответы читаются частями), среди них 2_10, 30_10 и 28_20
            var expected = from q in Enumerable.Range(1, 20)
                           from t in Enumerable.Range(1, 40)
                           where Theme(t, q) == 5
                           select new { t, q };
            textManager.ThemeText(5, categor);
            Assert.Equal(expected.Count(), textManager.Count);
            int index = 0;
            foreach (var item in expected)
                AssertQuestion(index++, item.t, item.q, categor);
        }

        [Fact]
        public void ThemeTextOfUnknownThemeGivesNothing()
        {
            // Loading a ticket first shows that an unknown theme clears the previous set rather
            // than leaving it.
            textManager.TicketText(1, Categor.AB);
            textManager.ThemeText(29, Categor.AB);
            Assert.Equal(0, textManager.Count);
        }

        [Fact]
        public void LoadingASetRaisesNewQuestions()
        {
            int raised = 0;
            textManager.newQuestions += (sender, e) => raised++;
            textManager.TicketText(3, Categor.CD);
            textManager.ThemeText(3, Categor.AB);
            // One event per load, whatever the category or mode.
            Assert.Equal(2, raised);
        }
    }
}
