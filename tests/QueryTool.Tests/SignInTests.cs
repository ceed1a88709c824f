/*
 * Checks sign-in through TestDatabase.SignIn, which resets DbInitializer before each attempt, and
 * the state DbInitializer exposes afterwards. That state covers the two schema versions read from
 * a loaded database, version zero from an empty one, and the driver's own message on a wrong
 * password.
 */
using System.Data.Common;
using Xunit;

namespace QueryTool.Tests
{
    public class SignInTests
    {
        [Theory]
        [InlineData(DbType.NAME_PSQL)]
        [InlineData(DbType.NAME_MYSQL)]
        public void SignsInToADatabaseLoadedFromTheSchema(string type)
        {
            string database = TestDatabase.Create(type);

            // ErrorText is the message shown if sign-in fails.
            Assert.True(TestDatabase.SignIn(type, database), DbInitializer.ErrorText);
            Assert.Equal(41, DbInitializer.WipeDriveDbVersion);
            Assert.Equal(4, DbInitializer.ElvivexDbVersion);
        }

        [Fact]
        public void ADatabaseWithoutTheSchemaSignsInAtVersionZeroAndTheNextAttemptUsesItsOwnData()
        {
            // This database is created without running the schema file. The next sign-in, to a
            // loaded database, must read that database's own versions rather than keep zero.
            string empty = TestDatabase.Create(DbType.NAME_PSQL, schema: false);
            string loaded = TestDatabase.Create(DbType.NAME_PSQL);

            Assert.True(TestDatabase.SignIn(DbType.NAME_PSQL, empty), DbInitializer.ErrorText);
            Assert.Equal(0, DbInitializer.WipeDriveDbVersion);

            Assert.True(TestDatabase.SignIn(DbType.NAME_PSQL, loaded), DbInitializer.ErrorText);
            Assert.Equal(41, DbInitializer.WipeDriveDbVersion);
            Assert.Equal(4, DbInitializer.ElvivexDbVersion);
        }

        [Theory]
        [InlineData(DbType.NAME_PSQL)]
        [InlineData(DbType.NAME_MYSQL)]
        public void AWrongPasswordFailsWithTheDriversMessage(string type)
        {
            string database = TestDatabase.Create(type);
            var driverError = Assert.ThrowsAny<DbException>(() => TestDatabase.Connect(type, database, "wrong"));

            Assert.False(TestDatabase.SignIn(type, database, "wrong"));
            Assert.False(DbInitializer.IsInitialized);
            // ErrorText holds the driver exception's inner message when there is one, otherwise
            // the exception's own message.
            Assert.Equal((driverError.InnerException ?? driverError).Message, DbInitializer.ErrorText);
        }
    }
}
