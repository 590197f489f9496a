using System;
using System.Collections;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Xml;
using Norvedex.Common.Data;
using Xunit;

namespace Norvedex.Common.Data.Tests
{
    /// <summary>
    /// Rules of the data layer that need no database: how parameters are typed, how the client packs them
    /// into XML for the server (FreeQuery), and how queries are logged with their values.
    /// </summary>
    public class DbParamTests
    {
        [Theory]
        [InlineData("Name", "abc", 1, SqlDbType.VarChar)]        // ASCII up to 100 characters: varchar, '@' added
        [InlineData(":Name", "", 1, SqlDbType.VarChar)]          // Oracle prefix becomes '@'; an empty string has size 1
        [InlineData("@Name", "x", 101, SqlDbType.NVarChar)]      // longer than 100: nvarchar
        [InlineData("@Name", "Müller", 1, SqlDbType.NVarChar)]   // not ASCII: nvarchar
        public void StringIn_ChoosesVarCharOrNVarCharAndSqlServerName(string name, string part, int repeat, SqlDbType expected)
        {
            string value = string.Concat(Enumerable.Repeat(part, repeat));

            SqlParameter p = (SqlParameter)DbParam.StringIn(name, value).DbSpecificParameter;

            Assert.Equal("@Name", p.ParameterName);
            Assert.Equal(expected, p.SqlDbType);
            // Size is the string's length but at least 1, so an empty string has size 1.
            Assert.Equal(Math.Max(1, value.Length), p.Size);
            Assert.Equal(value, p.Value);
        }

        [Fact]
        public void StringIn_Null_IsTypedDbNull()
        {
            IDbDataParameter p = DbParam.StringIn("@Name", (string)null).DbSpecificParameter;

            Assert.Equal(DBNull.Value, p.Value);
            // A null value stays typed as a string, not untyped.
            Assert.Equal(DbType.String, p.DbType);
        }

        [Fact]
        public void ToXml_FromXml_GivesBackNameTypeAndValue()
        {
            // Covers XML markup characters, an empty string next to null, and a null integer, each
            // of which must survive the round trip.
            DbParam[] sent =
            {
                DbParam.StringIn("@Text", "a<b & 'c' ]"),
                DbParam.StringIn("@Empty", ""),
                DbParam.StringIn("@Null", (string)null),
                DbParam.DoubleIn("@ID", 1234.5),
                DbParam.IntegerIn("@Count", null),
                DbParam.DecimalIn("@Amount", 19.99m),
                DbParam.DateTimeIn("@When", new DateTime(2024, 2, 29, 13, 45, 10)),
                DbParam.BooleanIn("@Flag", true),
            };

            foreach (DbParam p in sent)
            {
                XmlDocument doc = new XmlDocument();
                doc.LoadXml(p.ToXml());
                DbParam back = DbParam.FromXml(doc.DocumentElement);

                Assert.Equal(p.Name, back.Name);
                Assert.Equal(p.DbSpecificParameter.DbType, back.DbSpecificParameter.DbType);
                // Also tells "" from null: the two must not collapse into one.
                Assert.Equal(p.Value, back.Value);
            }
        }

        [Fact]
        public void GetDataSourceAndInitialCatalog_ReadTheLastKeyWithoutSemicolon_AndErrorsHideThePassword()
        {
            // The last key has no ';' after it, so its value runs to the end of the string.
            Assert.Equal("db1", DbInstance.GetDataSource("Initial Catalog=Sales;Data Source=db1", false));
            Assert.Equal("Sales", DbInstance.GetInitialCatalog("Data Source=db1;Initial Catalog=Sales", false));
            // The error message must not echo the password from the connection string.
            Assert.DoesNotContain("s3cret", Assert.Throws<ArgumentException>(() => DbInstance.GetDataSource("Initial Catalog=Sales;Password=s3cret;", false)).Message);
            Assert.DoesNotContain("s3cret", Assert.Throws<ArgumentException>(() => DbInstance.GetInitialCatalog("Data Source=db1;Password=s3cret;", false)).Message);
        }

        [Fact]
        public void EmbedParametersIntoSQL_ReplacesLongerNamesFirstAndQuotesText()
        {
            ArrayList parameters = new ArrayList
            {
                DbParam.StringIn("@Name", "O'Brien").DbSpecificParameter,
                DbParam.IntegerIn("@NameID", 7).DbSpecificParameter,
                DbParam.StringIn("@Note", (string)null).DbSpecificParameter,
            };

            string sql = Db.EmbedParametersIntoSQL("SELECT * FROM Guests WHERE Name = @Name AND NameID = @NameID AND Note = @Note", parameters);

            // @NameID is replaced before @Name; otherwise it would become 'O''Brien'ID. Quotes are
            // doubled, and null becomes the literal NULL.
            Assert.Equal("SELECT * FROM Guests\n\t WHERE Name = 'O''Brien' AND NameID = 7 AND Note = NULL", sql);
        }
    }
}
