/*
 * Turns the question and answer records already gathered into parallel string arrays indexed by
 * question position, then raises newQuestions so listeners read a complete set. Entry i of
 * queryID, query, correctAnswer, comment, numberTheme and answers all describe the same question.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;

namespace WpfControlLibrary
{
    public partial class TextManager
    {
        // Заполняет поля вопросов из выбранных записей
        private void FieldsExecuted()
        {
            listQuestions.Sort(new ComparerQuestions());
            listAnswers.Sort(new ComparerAnswers());
            // An empty question list gives count 0 and empty arrays, and the event below still
            // fires.
            count = listQuestions.Count;
            queryID = new string[count];
            query = new string[count];
            correctAnswer = new string[count];
            comment = new string[count];
            numberTheme = new string[count];
            answers = new string[count][];
            for (int i = 0; i < count; i++)
            {
                queryID[i] = listQuestions[i]["QueryID"].ToString().Trim();
                query[i] = listQuestions[i]["Query"].ToString().Trim();
                correctAnswer[i] = listQuestions[i]["CorrectAnswer"].ToString().Trim();
                comment[i] = listQuestions[i]["Comment"].ToString().Trim();
                numberTheme[i] = listQuestions[i]["Theme"].ToString().Trim();
                // Ответы только этого вопроса, по порядку AnswerID
                string id = queryID[i];
                // FindAll keeps list order, so each question's answers follow the sort above;
                // answers whose QueryID matches no question are left out.
                List<DbDataRecord> list = listAnswers.FindAll(lst => lst["QueryID"].ToString().Trim() == id);
                answers[i] = new string[list.Count];
                for (int j = 0; j < list.Count; j++)
                {
                    answers[i][j] = list[j]["Answer"].ToString().Trim();
                }
            }
            if (newQuestions != null)
                newQuestions(this, EventArgs.Empty);
        }
    }
}
