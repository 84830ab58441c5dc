/*
 * Holds a DbObject for one standard room and opens its rvt file as a Revit document.
 */
using LevelDatabase;
using System.IO;

namespace PrisaLin
{
    public class DbStandardRoom
    {
        public DbObject DbObject;
        public System.IO.FileInfo File;

        /// <summary>
        /// A new DbObject is filled with the room name and an image resource, and File records the
        /// given file name.
        /// </summary>
        public DbStandardRoom(string roomName, string fileName)
        {
            DbObject = new DbObject();

            DbObject.Name = roomName;
            DbObject.Image = Resource1._null;

            File = new System.IO.FileInfo(fileName);
        }
        public DbStandardRoom(DbObject dbObject)
        {
            // The freshly created object is replaced at once by the argument, so this instance
            // shares the caller's DbObject and File stays null.
            DbObject = new DbObject();
            DbObject = dbObject;
        }
        public Autodesk.Revit.DB.Document Open(Autodesk.Revit.ApplicationServices.Application app)
        {
            return app.OpenDocumentFile(DbObject.GetObjectFile("rvt").FullName);
        }
        public static void CloseAndRemoveTempFile(Autodesk.Revit.DB.Document doc)
        {
            // The path is read before the document closes, and the file is deleted after
            // Close(false) discards any unsaved changes.
            FileInfo file = new FileInfo(doc.PathName);
            doc.Close(false);
            file.Delete();
        }
    }
}
