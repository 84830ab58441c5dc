/*
 * Runs raw SQL text, either as a command or as a DataTable query.
 */
using System.Data;

namespace LevelDatabase
{
    public interface IDatabase
    {
        int ExecuteCommand(string commandStr);
        DataTable ExecQuery(string sqlStr);
        
    }
}
