/*
 * Declares shared enumerations for network mode, taskbar type, exam parameters, screen state and
 * exam result. Only ExamParameters gives explicit values, so its members serve as numeric counts
 * read by casting to int.
 */
namespace WpfControlLibrary
{
    /// <summary>
    /// Сетевой режим.
    /// </summary>
    public enum NetworkMode
    {
        None,
        Network
    }

    /// <summary>
    /// Тип таскбара.
    /// </summary>
    public enum OtherType
    {
        School,
        Categor,
        Cartype,
        Decision,
        Zpr,
        Subsystem
    }

    /// <summary>
    /// Параметры экзамена.
    /// </summary>
    public enum ExamParameters
    {
        /// <summary>
        /// Members with equal values would become aliases of one another, so each count keeps its
        /// own distinct number.
        /// </summary>
        CountQuestions = 20,
        CountTickets = 40,
        CountTicketsTest = 10,
        CountThemeableBlock = 5,
        CountThemes = 28,
        CountError = 2
    }

    /// <summary>
    /// Состояние экрана.
    /// </summary>
    public enum StateScreen
    {
        /// <summary>
        /// Values run implicitly from zero in declaration order, so inserting or reordering states
        /// changes their numbers.
        /// </summary>
        Logotype,
        Code,
        Instruct,
        InstructMSK,
        ExamGridMSK,
        QueryMSK,
        VerdictMSK,
        ErrorGridMSK,
        ErrorQueryMSK,
        SecondPhaseMSK,
        Exam,
        ConfirmAnswer,
        ViewError,
        ErrorExecuteServer
    }

    /// <summary>
    /// Результат экзамена.
    /// </summary>
    public enum ExamResult
    {
        Bad,
        Good,
        Best,
        Second
    }
}
