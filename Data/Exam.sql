-- База экзамена для заглушки OleDb (SQLite): sqlite3 Data/Exam.mdb < Data/Exam.sql
CREATE TABLE QuestionsAB (QueryID TEXT, Theme TEXT, Query TEXT, CorrectAnswer TEXT, Comment TEXT);
CREATE TABLE AnswersAB (QueryID TEXT, AnswerID INTEGER, Answer TEXT);
CREATE TABLE QuestionsCD (QueryID TEXT, Theme TEXT, Query TEXT, CorrectAnswer TEXT, Comment TEXT);
CREATE TABLE AnswersCD (QueryID TEXT, AnswerID INTEGER, Answer TEXT);

-- 40 билетов по 20 вопросов, темы 1..28, по 3 ответа (записи нарочно не по порядку)
WITH RECURSIVE n(i) AS (SELECT 1 UNION ALL SELECT i + 1 FROM n WHERE i < 40)
INSERT INTO QuestionsAB
SELECT t.i || '_' || q.i, (t.i + 3 * q.i) % 28 + 1, 'Билет ' || t.i || ', вопрос ' || q.i || ' (AB)',
    (t.i + q.i) % 3 + 1, 'Правильный ответ ' || ((t.i + q.i) % 3 + 1) || ' (AB)'
FROM n AS t, n AS q WHERE q.i <= 20 ORDER BY t.i, q.i DESC;

INSERT INTO AnswersAB
SELECT QueryID, a.i, 'Ответ ' || a.i || ' на ' || QueryID || ' (AB)'
FROM QuestionsAB, (SELECT 3 AS i UNION ALL SELECT 2 UNION ALL SELECT 1) AS a;

-- ФКБД: вопросы 10 и 20 каждого билета для категории CD свои, по 4 ответа
INSERT INTO QuestionsCD
SELECT QueryID, Theme, replace(Query, '(AB)', '(CD)'), 4, 'Правильный ответ 4 (CD)'
FROM QuestionsAB WHERE substr(QueryID, instr(QueryID, '_') + 1) IN ('10', '20');

INSERT INTO AnswersCD
SELECT QueryID, a.i, 'Ответ ' || a.i || ' на ' || QueryID || ' (CD)'
FROM QuestionsCD, (SELECT 4 AS i UNION ALL SELECT 3 UNION ALL SELECT 2 UNION ALL SELECT 1) AS a;
