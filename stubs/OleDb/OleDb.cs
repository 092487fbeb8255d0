// Заглушка провайдера Jet OLE DB (System.Data.OleDb) для сборки вне Windows.
// Провайдера Jet здесь нет, а OleDb в Mono не реализован: только те типы и члены,
// что вызывает TextManager; работу выполняет SQLite через Mono.Data.Sqlite.
namespace System.Data.OleDb
{
    using System.Collections;
    using System.Collections.Generic;
    using System.Data.Common;
    using Mono.Data.Sqlite;

    internal class OleDbConnection : IDisposable
    {
        private SqliteConnection connection;

        /// <summary>
        /// Конструктор: Data Source строки подключения Jet - файл базы SQLite.
        /// </summary>
        public OleDbConnection(string connectionString)
        {
            DbConnectionStringBuilder builder = new DbConnectionStringBuilder();
            builder.ConnectionString = connectionString;
            string path = builder["Data Source"].ToString().Replace('\\', '/');
            // Как и Jet, отсутствующий файл - ошибка, а не новая пустая база
            connection = new SqliteConnection("Data Source=" + path + ";FailIfMissing=True");
        }

        internal SqliteConnection Connection
        {
            get => connection;
        }

        public void Open()
        {
            connection.Open();
        }

        public void Dispose()
        {
            connection.Dispose();
        }
    }

    internal class OleDbParameter
    {
        public object Value { get; set; }
    }

    internal class OleDbCommand
    {
        private List<OleDbParameter> parameters = new List<OleDbParameter>();

        public CommandType CommandType { get; set; }

        public OleDbConnection Connection { get; set; }

        public string CommandText { get; set; }

        public List<OleDbParameter> Parameters
        {
            get => parameters;
        }

        /// <summary>
        /// Выполняет запрос: параметры '?' связываются по позиции, как в OLE DB.
        /// </summary>
        public OleDbDataReader ExecuteReader(CommandBehavior behavior)
        {
            // With no Connection set, this throws NullReferenceException, whereas the real
            // OleDbCommand throws InvalidOperationException.
            SqliteCommand cmd = new SqliteCommand(CommandText, Connection.Connection);
            cmd.CommandType = CommandType;
            foreach (OleDbParameter parameter in parameters)
            {
                cmd.Parameters.Add(new SqliteParameter { Value = parameter.Value });
            }
            return new OleDbDataReader(cmd.ExecuteReader(behavior));
        }
    }

    internal class OleDbDataReader : IEnumerable
    {
        private SqliteDataReader reader;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public bool HasRows
        {
            get => reader.HasRows;
        }

        /// <summary>
        /// Перебор записей DbDataRecord; в конце читатель закрывается
        /// (и соединение, при CommandBehavior.CloseConnection).
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return new DbEnumerator(reader, true);
        }
    }
}
