/*
 * Describes where standard-room data comes from. Each subclass constructor sets the protected type
 * field, which DatabaseType reports, and stores either a file path or server connection details.
 */
using LevelDatabase;


namespace PrisaLin
{
    public abstract class DbData
    {
        protected DatabaseType type;
        public DatabaseType DatabaseType { get { return type; } }
    }
    public class ServerDbData : DbData
    {
        ConnectData cData;
        public ConnectData ConnectData { get { return cData; } }
        public ServerDbData(string serverIp, string userName, string password)
        {
            // The address, user name and password are passed unchanged into ConnectData.
            cData = new ConnectData(serverIp, userName, password);
            type = DatabaseType.Server;
        }
    }
    public class UserDbData : DbData
    {
        string path;
        public string DatabasePath { get { return path; } }
        public UserDbData(string dbPath)
        {
            path = dbPath;
            type = DatabaseType.User;
        }
    }
    public class LocalDbData : DbData
    {
        string path;
        public string DatabasePath { get { return path; } }
        public LocalDbData(string dbPath)
        {
            path = dbPath;
            type = DatabaseType.Local;
        }

    }
}
