/*
 * Represents one row of the tbUserMessage table: a message between two DbUser objects, with a
 * date, text and read status. GetDbMessage loads a row by Id and resolves both user ids through
 * DbUser.GetUser. After that only the status can change; UpdateToDb persists just that column,
 * while RemoveFromDb deletes the row. Each database method opens the connection if it is closed
 * and closes it again afterwards, also on failure before rethrowing, and AddToDb does not support
 * inserting messages.
 */
namespace DBService
{
    using System;
    using System.Data;
    using System.Linq;
    using DataBase;

    /// <summary>
    /// 鸿业项目管理系统-消息类
    /// </summary>
    public class DbUserMessage : DbObject
    {
        DbUser mSender;     //消息发送者
        DbUser mReceiver;   //消息接收者
        DateTime mDate;     //消息发送时间
        string mText;       //消息内容
        /// <summary>
        /// Changed by the Status setter or SetStatus, neither of which writes to the database, so
        /// UpdateToDb must follow for the change to persist.
        /// </summary>
        ReadStatus mStatus; //消息状态

        /// <summary>
        /// 消息的发送者
        /// </summary>
        public DbUser Sender
        {
            get
            {
                return mSender;
            }
        }

        /// <summary>
        /// 消息的接收者
        /// </summary>
        public DbUser Receiver
        {
            get
            {
                return mReceiver;
            }
        }

        /// <summary>
        /// 消息发送时间
        /// </summary>
        public DateTime Date
        {
            get
            {
                return mDate;
            }
        }

        /// <summary>
        /// 消息内容
        /// </summary>
        public string Text
        {
            get
            {
                return mText;
            }
        }

        /// <summary>
        /// 阅读状态
        /// </summary>
        public ReadStatus Status
        {
            get
            {
                return mStatus;
            }
            set
            {
                mStatus = value;
            }
        }

        /// <summary>
        /// 阅读状态
        /// </summary>
        public string StatusString
        {
            get
            {
                // Only ReadStatus.Readed maps to 已读; every other value, including numbers outside
                // the enum, shows as 未读.
                if (mStatus == ReadStatus.Readed)
                {
                    return "已读";
                }
                else
                {
                    return "未读";
                }
            }
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="id">消息Id</param>
        /// <param name="receiver">消息接收者</param>
        /// <param name="sender">消息发送者</param>
        /// <param name="time">消息时间</param>
        /// <param name="txt">消息文本</param>
        /// <param name="status">消息阅读状态</param>
        /// <param name="db">数据库对象</param>
        public DbUserMessage(int id, DbUser receiver, DbUser sender, DateTime time, string txt, ReadStatus status, IDatabase db)
        {
            // mId and mDatabase are not declared in this class, so they belong to the DbObject
            // base.
            mId = id;
            mReceiver = receiver;
            mSender = sender;
            mDate = time;
            mText = txt;
            mStatus = status;
            mDatabase = db;
        }

        /// <summary>
        /// 根据Id值获取项目消息
        /// </summary>
        /// <param name="id">项目消息Id值</param>
        /// <returns>项目消息对象，没有找到返回Null值</returns>
        public static DbUserMessage GetDbMessage(int id, IDatabase db)
        {
            try
            {
                // Only a closed connection is opened, and later only an open one is closed, so a
                // connection in any other state is left as found.
                if (db.Connection.State == ConnectionState.Closed)
                {
                    db.Connection.Open();
                }

                //获取数据表
                string sqlStr = string.Format("select SenderUid, ReceiverUid,Message,Status,Date from tbUserMessage where Id={0}", id);
                DataTable table = db.ExecQuery(sqlStr);

                // The connection is closed before the two DbUser.GetUser calls, which receive the
                // same db object.
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }

                //生成对象返回
                if (table != null && table.Rows.Count > 0)
                {
                    // Only the first row is used; u1 is the receiver and u2 the sender, matching
                    // the constructor's parameter order.
                    DbUser u1 = DbUser.GetUser(table.Rows[0]["ReceiverUid"].ToString().Trim(), db);
                    DbUser u2 = DbUser.GetUser(table.Rows[0]["SenderUid"].ToString().Trim(), db);

                    // The date goes through its string form and is parsed with the current
                    // culture's rules.
                    DateTime time = Convert.ToDateTime(table.Rows[0]["Date"].ToString());

                    // Status is converted to int and cast to ReadStatus without checking that the
                    // number is a defined member.
                    return new DbUserMessage(id, u1, u2, time, table.Rows[0]["Message"].ToString(),
                        (ReadStatus)Convert.ToInt32(table.Rows[0]["Status"].ToString()), db);
                }
                return null;
            }
            catch (Exception ex)
            {
                // On failure the connection is closed and the same exception object is rethrown to
                // the caller.
                if (db.Connection.State == ConnectionState.Open)
                {
                    db.Connection.Close();
                }
                throw ex;
            }
        }

        /// <summary>
        /// 从数据库中删除对象数据
        /// </summary>
        public override void RemoveFromDb()
        {
            try
            {
                //打开数据库
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }

                //删除消息数据
                string sqlStr = string.Format("DELETE FROM tbUserMessage WHERE Id = {0}", Id);
                // Deletes by Id alone; the in-memory object keeps its values afterwards.
                Database.ExecuteCommand(sqlStr);

                //关闭数据库
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
            }
            catch (Exception e)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                throw e;
            }
        }

        /// <summary>
        /// 更新当前对对象数据到数据库中去。
        /// </summary>
        public override void UpdateToDb()
        {
            try
            {
                //打开数据库
                if (Database.Connection.State == ConnectionState.Closed)
                {
                    Database.Connection.Open();
                }

                //更新消息状态
                string sqlStr = string.Format("UPDATE tbusermessage SET Status = {0} WHERE Id ={1}", (int)Status, Id);
                Database.ExecuteCommand(sqlStr);

                //关闭数据库
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
            }
            catch (Exception e)
            {
                if (Database.Connection.State == ConnectionState.Open)
                {
                    Database.Connection.Close();
                }
                throw e;
            }
        }

        /// <summary>
        /// 将此对象数据库增加到数据库.
        /// </summary>
        public override void AddToDb(IDatabase db)
        {
            // Always throws, so messages cannot be inserted through this class.
            throw new NotSupportedException();
        }

        /// <summary>
        /// 设置状态
        /// </summary>
        /// <param name="Status"></param>
        public void SetStatus(ReadStatus Status)
        {
            // Has the same effect as the Status setter; nothing is saved until UpdateToDb runs.
            mStatus = Status;
        }
    }
}
