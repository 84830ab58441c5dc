/*
 * Gives the inherited conn field of BimServerDB a MySqlConnection built from the given connection
 * string.
 */
using System;
using DataBase;
using MySql.Data.MySqlClient;

namespace DBService
{
    public class MySqlDB : BimServerDB, DataBase.IDatabase
    {
        public MySqlDB(String connectStr)
        {
            conn = new MySqlConnection();
            conn.ConnectionString = connectStr;
        }
    }
}
