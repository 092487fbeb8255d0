namespace WpfControlLibrary
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.Common;

    [Serializable]
    public enum Command
    {
        /// <summary>
        /// Members take implicit positional values; inserting one renumbers all later members.
        /// </summary>
        ErrorExecuteServer,
        Empty,
        IdTasks,
        Record,
        Customer,
        Schema,
        Result,
        FillTasks,
        CurrentVersion,
        ExamBookCurrentVersion,
        FlagMSK,
        IncrementStarts,
        CheckPayment,
        CouponPayment
    }

    /// <summary>
    /// Only fields are serialized, so Record data travels through hashTable, since Record has no
    /// backing field.
    /// </summary>
    [Serializable]
    public class DataTransport
    {
        /// <summary>
        /// Starts as Empty; the zero default would otherwise be ErrorExecuteServer.
        /// </summary>
        private Command command = Command.Empty;
        private Categor categor;
        private int idCustomer;
        private int id_task;
        /// <summary>
        /// idTasks, fillTasks and table stay null until assigned.
        /// </summary>
        private List<int> idTasks;
        private Hashtable hashTable;
        private List<Hashtable> fillTasks;
        private DataTable table;

        /// <summary>
        /// Конструктор
        /// </summary>
        public DataTransport()
        {
            hashTable = new Hashtable();
        }

        /// <summary>
		/// Комманда передачи.
        /// </summary>
        public Command Command
        {
            get => command;
            set => command = value;
        }

        /// <summary>
		/// Категория автомобиля.
        /// </summary>
        public Categor Categor
        {
            get => categor;
            set => categor = value;
        }

        /// <summary>
		/// Получить или установить идентификатор студента.
        /// </summary>
        public int IdCustomer
        {
            get => idCustomer;
            set => idCustomer = value;
        }

        /// <summary>
        /// Задача.
        /// </summary>
        public int Id_task
        {
            get => id_task;
            set => id_task = value;
        }

        /// <summary>
        /// Перечень задач.
        /// </summary>
        public List<int> IdTasks
        {
            get => idTasks;
            set => idTasks = value;
        }

        /// <summary>
        /// Структура таблицы.
        /// </summary>
        public DbDataRecord Record
        {
            // Write-only; the copied fields are read back through HashTable.
            set
            {
                // Replaces the whole table, dropping earlier entries and any table set through
                // HashTable.
                hashTable = new Hashtable();
                int count = value.FieldCount;
                for (int i = 0; i < count; i++)
                {
                    // Keys are upper-cased, so columns whose names differ only in case make Add
                    // throw on the duplicate key.
                    hashTable.Add(value.GetName(i).ToUpper(), value.GetValue(i));
                }
            }
        }

        /// <summary>
        /// Получить или установить перечень задач.
        /// </summary>
        public Hashtable HashTable
        {
            get => hashTable;
            set => hashTable = value;
        }

        public List<Hashtable> FillTasks
        {
            get => fillTasks;
            set => fillTasks = value;
        }

        /// <summary>
		/// Получить или установить таблицу.
        /// </summary>
        public DataTable Table
        {
            get => table;
            set => table = value;
        }

        /// <summary>
        /// Получить или установить версию.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        /// Получить или установить билет по умолчанию.
        /// </summary>
        public int ManualTicket { get; set; }

        /// <summary>
        /// Получить или установить результат экзамена.
        /// </summary>
        public ExamResult Result { get; set; }
    }
}
