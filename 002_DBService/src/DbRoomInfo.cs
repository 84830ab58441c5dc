/*
 * Keeps one room record that pairs a Revit room's element id with its name, number and height and
 * the user-entered function and material, and moves that record between a Revit Room, an XML file
 * and the tbroominfo table. A record is built either from a Room, with a fresh Guid, or from
 * stored values by the static readers, which also fill in the row Id and the database it came
 * from. The Guid is the key for XML removal and for the database update, delete and Guid lookup,
 * while GetByProject finds rows by room id and project id. AddToDb and the readers set mDatabase,
 * while UpdateToDb and RemoveFromDb go through the Database member. Each database method opens the
 * connection if it is closed and closes it again when done, or on error before rethrowing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using System.Data.SqlClient;
using System.ComponentModel;
using System.Data.Common;
using System.Globalization;
using Assist;

namespace DBService
{
	/// <summary>
	/// mId and mDatabase are not declared here, so they come from DbObject; AddToDb and the readers
	/// fill them in.
	/// </summary>
	public class DbRoomInfo : DbObject
	{
        #region 属性

        /// <summary>
        /// Identity used as the XML key and as the Guid column. Either constructor makes a new
        /// value, and the readers then overwrite it with the stored one.
        /// </summary>
        private Guid mGuid;

        /// <summary>
        /// Browsable(false) keeps the Guid out of the property grid.
        /// </summary>
        [Browsable(false)]
        public Guid Guid
        {
            get { return mGuid; }
            set { mGuid = value; }
        }

        /// <summary>
        /// No property exposes the project id; it is only written by the insert and update
        /// statements.
        /// </summary>
        private int mProjectId;
        

        /// <summary>
        /// Has no setter, so only the constructors can assign it.
        /// </summary>
        private int mRoomId;
        /// <summary>
        /// Room编号
        /// </summary>
        [Category("属性"),DisplayName("房间Id"),Description("房间Id"),ReadOnly(true)]
        public int RoomId
        {
            get { return mRoomId; }
        }


        /// <summary>
        /// Name and Number change only through the constructors and Synchronous.
        /// </summary>
        private string mName = "";
        /// <summary>
        /// 房间名称
        /// </summary>
        [Category("属性"), DisplayName("房间名称"), Description("房间名称"), ReadOnly(true)]
        public string Name
        {
            get { return mName; }
        }

        private string mNumber = "";
        /// <summary>
        /// 房间编号
        /// </summary>
        [Category("属性"), DisplayName("房间编号"), Description("房间编号"), ReadOnly(true)]
        public string Number
        {
            get { return mNumber; }
        }

        /// <summary>
        /// Function and Material have setters and no ReadOnly attribute, so they are the fields a
        /// user can edit before calling UpdateToDb or UpdateToXML. A record made from a Room starts
        /// with both empty.
        /// </summary>
        private string mFunction = "";
        /// <summary>
        /// 房间功能
        /// </summary>
        [Category("属性"), DisplayName("房间功能"), Description("房间功能")]
        public string Function
        {
            get { return mFunction; }
            set { mFunction = value; }
        }

        private string mMaterial = "";
        /// <summary>
        /// 房间材料
        /// </summary>
        [Category("属性"), DisplayName("房间材料"), Description("房间材料")]
        public string Material
        {
            get { return mMaterial; }
            set { mMaterial = value; }
        }

        /// <summary>
        /// Held in millimetres, as the display name shows.
        /// </summary>
        private double mHeight;
        /// <summary>
        /// 房间高度
        /// </summary>
        [Category("属性"), DisplayName("房间高度(mm)"), Description("房间高度")]
        public double Height
        {
            get { return mHeight; }
            set 
            {
                if (value.GetType() == typeof(double))
                {
                    mHeight = value;
                }
                else
                {
                    throw new Exception("输入的数据类型不匹配！");
                }
            }
        }

        #endregion

        /// <summary>
        /// Takes name, number and height from the Revit room; function and material start empty.
        /// Height is the parameter's value in feet, converted to millimetres.
        /// </summary>
        public DbRoomInfo(int projectId, Room room)
        {
            // Here the name comes from the ROOM_NAME parameter, while Synchronous reads room.Name.
            mName = room.get_Parameter(BuiltInParameter.ROOM_NAME).AsString();
            mNumber = room.Number;

            // GetByProject(project, roomId) later looks the row up by this integer together with
            // the project id.
            mRoomId = room.Id.IntegerValue;
            mProjectId = projectId;
            mHeight = AssistFunc.feetToMM(room.get_Parameter(BuiltInParameter.ROOM_HEIGHT).AsDouble());
            // Each call makes a new Guid, so two records built from the same room get two distinct
            // keys.
            mGuid = Guid.NewGuid();
        }
        /// <summary>
        /// Used by the readers. The Guid made here is replaced by the stored one, and mId and
        /// mDatabase are set by the caller's object initializer.
        /// </summary>
        public DbRoomInfo(int projectId, int roomId, string name, string number, string function, string material, double height)
        {
            mGuid = Guid.NewGuid();
            mProjectId = projectId;
            mName = name;
            mNumber = number;
            mFunction = function;
            mMaterial = material;
            mHeight = height;
            mRoomId = roomId;
        }

        /// <summary>
        /// 从Xml文件中删除维护的房间信息
        /// </summary>
        /// <param name="fileName"></param>
        public void RemoveFromXml(string fileName)
        {
            XmlUtils.RemoveRoomInfo(Guid, fileName);
        }

        #region override

        public override void AddToDb(DataBase.IDatabase db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();

                DbCommand cmd = db.Connection.CreateCommand();

                // Only the text fields and the Guid travel as parameters. Project id, height and
                // room id are formatted into the SQL text with the invariant culture, so a height
                // of 2800.5 is always written with a dot. With project 1 and room 42 the text
                // becomes VALUES (1,@name,@number,2800.5,@function,@material,42,@mID).
                cmd.CommandText = String.Format(CultureInfo.InvariantCulture, "INSERT INTO tbroominfo (ProjectId,Name,Number,Height,[Function],Material,RoomId,Guid) VALUES ({0},{1},{2},{3},{4},{5},{6},{7})", mProjectId, "@name", "@number", mHeight, "@function", "@material", mRoomId, "@mID");

                // Typed as UniqueIdentifier so the Guid is sent as a Guid value and not as text.
                SqlParameter p = new SqlParameter("@mID", SqlDbType.UniqueIdentifier);
                p.Value = Guid;
                cmd.Parameters.Add(p);
                // Null strings are stored as empty strings, so each parameter always carries a
                // value.
                cmd.Parameters.Add(new SqlParameter("@name", mName ?? ""));
                cmd.Parameters.Add(new SqlParameter("@number", mNumber ?? ""));
                cmd.Parameters.Add(new SqlParameter("@function", mFunction ?? ""));
                cmd.Parameters.Add(new SqlParameter("@material", mMaterial ?? ""));

                cmd.ExecuteNonQuery();

                // The new row's Id is taken as the largest Id in tbroominfo after the insert.
                string str_id = string.Format("select max(Id) from tbroominfo");
                DataTable dt_id = db.ExecQuery(str_id);

                mId = Convert.ToInt32(dt_id.Rows[0][0]);
                // Keeps the database so that later update and delete calls know where the row
                // lives.
                mDatabase = db;

                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Returns whatever XmlUtils.AddRoonInfo reports.
        /// </summary>
        public bool WirteToXML(string fileName)
        {
            return XmlUtils.AddRoonInfo(fileName, this);
        }

        /// <summary>
        /// Two overloads: every record in the file, or the single record with the given Guid.
        /// </summary>
        public static List<DbRoomInfo> ReadFromXML(string fileName)
        {
            return XmlUtils.ReadRoomInfo(fileName);
        }

        public static DbRoomInfo ReadFromXML(Guid id, string fileName)
        {
            return XmlUtils.ReadRoomInfo(id, fileName);
        }

        public void UpdateToXML(string fileName)
        {
            XmlUtils.UpdateRoomInfoToXML(fileName, this);
        }

        /// <summary>
        /// Finds the row by Guid and rewrites every other column from the current fields. It uses
        /// the same mix of formatted numbers and text parameters as AddToDb.
        /// </summary>
        public override void UpdateToDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed) Database.Connection.Open();
                DbCommand cmd = Database.Connection.CreateCommand();
                cmd.CommandText = string.Format(CultureInfo.InvariantCulture, "UPDATE tbroominfo SET ProjectId = {0},Name={1},Number={2},Height={3},[Function]={4},Material={5},RoomId={6} WHERE Guid ={7}", mProjectId, "@name", "@number", mHeight, "@function", "@material", mRoomId, "@id");

                SqlParameter p = new SqlParameter("@id", SqlDbType.UniqueIdentifier);
                p.Value = Guid;
                cmd.Parameters.Add(p);
                cmd.Parameters.Add(new SqlParameter("@name", mName ?? ""));
                cmd.Parameters.Add(new SqlParameter("@number", mNumber ?? ""));
                cmd.Parameters.Add(new SqlParameter("@function", mFunction ?? ""));
                cmd.Parameters.Add(new SqlParameter("@material", mMaterial ?? ""));

                cmd.ExecuteNonQuery();

                if (Database.Connection.State == ConnectionState.Open) Database.Connection.Close();
            }
            catch (Exception ex)
            {
                if (Database.Connection.State == ConnectionState.Open) Database.Connection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Deletes every row whose Guid matches this record's Guid.
        /// </summary>
        public override void RemoveFromDb()
        {
            try
            {
                if (Database.Connection.State == ConnectionState.Closed) Database.Connection.Open();
                DbCommand cmd = Database.Connection.CreateCommand();
                cmd.CommandText = string.Format("DELETE FROM tbroominfo WHERE Guid = {0}", "@id");

                SqlParameter p = new SqlParameter("@id", SqlDbType.UniqueIdentifier);
                p.Value = Guid;
                cmd.Parameters.Add(p);

                cmd.ExecuteNonQuery();

                if (Database.Connection.State == ConnectionState.Open) Database.Connection.Close();
            }
            catch (Exception ex)
            {
                if (Database.Connection.State == ConnectionState.Open) Database.Connection.Close();
                throw ex;
            }
        }

        #endregion

        /// <summary>
        /// 与房间对象信息做同步
        /// </summary>
        /// <param name="room"></param>
        public void Synchronous(Room room)
        {
            // Only name and number are refreshed. Function, material and height keep their values,
            // and nothing is saved until UpdateToDb or UpdateToXML is called.
            mName = room.Name;
            mNumber = room.Number;
        }

        /// <summary>
        /// Returns the first row for this room in this project, or null when none matches. Both ids
        /// are ints formatted into the query text.
        /// </summary>
        public static DbRoomInfo GetByProject(DbProject project, int roomId)
        {
            try
            {
                if (project.Database.Connection.State == ConnectionState.Closed) project.Database.Connection.Open();

                string cmd_info = String.Format("SELECT Id, ProjectId,Name,Number,Height,[Function],Material,RoomId,Guid FROM tbroominfo WHERE RoomId={0} AND ProjectId={1}", roomId, project.Id);
                DataTable dt_info = project.Database.ExecQuery(cmd_info);

                // The DataTable already holds the rows, so the connection is closed before they
                // are read.
                if (project.Database.Connection.State == ConnectionState.Open) project.Database.Connection.Close();

                if (dt_info == null || dt_info.Rows.Count <= 0) return null;

                int protId = Convert.ToInt32(dt_info.Rows[0]["ProjectId"]);
                // The Guid column is read through its string form and parsed back into a Guid.
                Guid guid = Guid.Parse(dt_info.Rows[0]["Guid"].ToString());
                int id = Convert.ToInt32(dt_info.Rows[0]["Id"]);
                string name = Convert.ToString(dt_info.Rows[0]["Name"]);
                string number = Convert.ToString(dt_info.Rows[0]["Number"]);
                double height = Convert.ToDouble(dt_info.Rows[0]["Height"]);
                string function = Convert.ToString(dt_info.Rows[0]["Function"]);
                string Material = Convert.ToString(dt_info.Rows[0]["Material"]);
                // The initializer replaces the constructor's new Guid with the stored one and sets
                // mId and mDatabase, so the result can be updated or removed. It uses the roomId
                // argument, which equals the row's RoomId because of the WHERE clause.
                return new DbRoomInfo(protId, roomId, name, number, function, Material, height) { mId = id, mGuid = guid, mDatabase=project.Database };
            }
            catch (Exception ex)
            {
                if (project.Database.Connection.State == ConnectionState.Open) project.Database.Connection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Returns an empty list, never null, when the project has no rows.
        /// </summary>
        public static List<DbRoomInfo> GetByProject(DbProject project)
        {
            try
            {

                if (project.Database.Connection.State == ConnectionState.Closed) project.Database.Connection.Open();

                List<DbRoomInfo> roomInfo = new List<DbRoomInfo>();

                string cmd_info = String.Format("SELECT Id, ProjectId,Name,Number,Height,[Function],Material,RoomId,Guid FROM tbroominfo WHERE ProjectId={0}", project.Id);
                DataTable dt_info = project.Database.ExecQuery(cmd_info);

                if (project.Database.Connection.State == ConnectionState.Open) project.Database.Connection.Close();

                if (dt_info == null || dt_info.Rows.Count <= 0) return roomInfo;

                // Each row becomes a record carrying its own Id, Guid and the project's database.
                for (int i = 0; i < dt_info.Rows.Count; i++)
                {
                    int protId = Convert.ToInt32(dt_info.Rows[i]["ProjectId"]);
                    int roomId = Convert.ToInt32(dt_info.Rows[i]["RoomId"]);
                    int id = Convert.ToInt32(dt_info.Rows[i]["Id"]);
                    Guid guid = Guid.Parse(dt_info.Rows[i]["Guid"].ToString());
                    string name = Convert.ToString(dt_info.Rows[i]["Name"]);
                    string number = Convert.ToString(dt_info.Rows[i]["Number"]);
                    double height = Convert.ToDouble(dt_info.Rows[i]["Height"]);
                    string function = Convert.ToString(dt_info.Rows[i]["Function"]);
                    string Material = Convert.ToString(dt_info.Rows[i]["Material"]);
                    DbRoomInfo info = new DbRoomInfo(protId, roomId, name, number, function, Material, height);
                    info.mId = id;
                    info.mGuid = guid;
                    info.mDatabase= project.Database;
                    roomInfo.Add(info);
                }

                return roomInfo;
            }
            catch (Exception ex)
            {
                if (project.Database.Connection.State == ConnectionState.Open) project.Database.Connection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// Unlike the other readers, this one takes a BimServerDB and passes the key as a
        /// parameter.
        /// </summary>
        public static DbRoomInfo GetFromDB(Guid id, BimServerDB db)
        {
            try
            {
                if (db.Connection.State == ConnectionState.Closed) db.Connection.Open();

                DbCommand cmd = db.Connection.CreateCommand();
                cmd.CommandText = string.Format("SELECT Id, ProjectId,Name,Number,Height,[Function],Material,RoomId FROM tbroominfo WHERE Guid={0}", "@id");

                SqlParameter p = new SqlParameter("@id", SqlDbType.UniqueIdentifier);
                p.Value = id;
                cmd.Parameters.Add(p);

                // The reader is copied into a DataTable and disposed before the connection is
                // closed.
                var reader = cmd.ExecuteReader();
                DataTable dt = db.DataReaderToDataTable(reader);
                reader.Dispose();

                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                // Returns null when no row has this Guid.
                if (dt == null || dt.Rows.Count <= 0) return null;

                int projId = Convert.ToInt32(dt.Rows[0]["ProjectId"]);
                int roomId = Convert.ToInt32(dt.Rows[0]["RoomId"]);
                string name = Convert.ToString(dt.Rows[0]["Name"]);
                string number = Convert.ToString(dt.Rows[0]["Number"]);
                double height = Convert.ToDouble(dt.Rows[0]["Height"]);
                string function = Convert.ToString(dt.Rows[0]["Function"]);
                string material = Convert.ToString(dt.Rows[0]["Material"]);
                // The query does not select the Guid column, so the searched id is used as the
                // record's Guid.
                return new DbRoomInfo(projId, roomId, name, number, function, material, height) { mGuid = id ,mDatabase=db};
            }
            catch (Exception ex)
            {
                if (db.Connection.State == ConnectionState.Open) db.Connection.Close();
                throw ex;
            }
        }

        /// <summary>
        /// The record shows as its room name wherever ToString is used.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }
	}
}
