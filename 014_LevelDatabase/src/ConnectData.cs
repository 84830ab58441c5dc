namespace LevelDatabase
{
    /// <summary>
    /// Server address, user name and password of a server library.
    /// </summary>
    public class ConnectData
    {
        public string IP { get; private set; }
        public string UserName { get; private set; }
        public string Password { get; private set; }

        public ConnectData(string ip, string userName, string password)
        {
            IP = ip;
            UserName = userName;
            Password = password;
        }
    }
}
