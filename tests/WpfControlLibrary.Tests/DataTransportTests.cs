/*
 * Checks that assigning a data record to DataTransport.Record copies each column into HashTable
 * under an upper-cased column name with its typed value. It also checks that Command, Categor and
 * that table survive a BinaryFormatter round trip.
 */
namespace WpfControlLibrary.Tests
{
    using System.Data;
    using System.Data.Common;
    using System.IO;
    using System.Runtime.Serialization.Formatters.Binary;
    using Xunit;

    public class DataTransportTests
    {
        [Fact]
        public void RecordFillsHashTableAndSurvivesSerialization()
        {
            DataTable table = new DataTable();
            table.Columns.Add("QueryID", typeof(string));
            table.Columns.Add("AnswerID", typeof(int));
            table.Rows.Add("12_5", 3);
            DataTransport transport = new DataTransport { Command = Command.Record, Categor = Categor.CD };
            foreach (DbDataRecord rec in table.CreateDataReader())
                transport.Record = rec;

            BinaryFormatter formatter = new BinaryFormatter();
            MemoryStream stream = new MemoryStream();
            formatter.Serialize(stream, transport);
            // Rewinding is needed so Deserialize reads from the start of what was just written.
            stream.Position = 0;
            DataTransport copy = (DataTransport)formatter.Deserialize(stream);

            Assert.Equal(Command.Record, copy.Command);
            Assert.Equal(Categor.CD, copy.Categor);
            // One entry per column: QueryID and AnswerID.
            Assert.Equal(2, copy.HashTable.Count);
            Assert.Equal("12_5", copy.HashTable["QUERYID"]);
            Assert.Equal(3, copy.HashTable["ANSWERID"]);
        }
    }
}
