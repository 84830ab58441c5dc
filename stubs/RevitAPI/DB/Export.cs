// Stand-in for Revit's API export of DWF files and images (Autodesk.Revit.DB.Document.Export with
// ViewSet and DWFExportOptions, Document.ExportImage with ImageExportOptions). The DWF is a text file
// of the document's elements, one line each; the image is a blank picture of the asked size.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class ViewSet : APIObjectSet<View> { }

    public class DWFExportOptions
    {
        public bool MergedViews { get; set; }
    }

    public enum ExportRange { VisibleRegionOfCurrentView = 0, CurrentView = 1, SetOfViews = 2 }
    public enum ImageFileType { BMP = 0, JPEGMedium = 1, PNG = 2 }

    public class ImageExportOptions
    {
        public string FilePath { get; set; }
        public ExportRange ExportRange { get; set; }
        public ImageFileType HLRandWFViewsFileType { get; set; }
        public int PixelSize { get; set; } = 512;
    }

    public partial class Document
    {
        /// <summary>Writes FOLDER/NAME (".dwf" added when NAME has no extension).</summary>
        public bool Export(string folder, string name, ViewSet views, DWFExportOptions options)
        {
            var lines = new FilteredElementCollector(this).WhereElementIsNotElementType().Where(e => e.Category != null).Select(e => e.Id + "\t" + e.Category.Name + "\t" + e.Name);
            Directory.CreateDirectory(folder);
            File.WriteAllLines(Path.Combine(folder, Path.HasExtension(name) ? name : name + ".dwf"), new[] { "DWF\t" + Title }.Concat(lines));
            return true;
        }

        /// <summary>Writes the picture to FilePath (its extension added when it has none).</summary>
        public void ExportImage(ImageExportOptions options)
        {
            var type = options.HLRandWFViewsFileType;
            var format = type == ImageFileType.PNG ? ImageFormat.Png : type == ImageFileType.BMP ? ImageFormat.Bmp : ImageFormat.Jpeg;
            var path = Path.HasExtension(options.FilePath) ? options.FilePath : options.FilePath + (type == ImageFileType.PNG ? ".png" : type == ImageFileType.BMP ? ".bmp" : ".jpg");
            using (var bmp = new Bitmap(options.PixelSize, options.PixelSize))
            using (var stream = new MemoryStream())
            {
                using (var g = Graphics.FromImage(bmp)) g.Clear(System.Drawing.Color.White);
                bmp.Save(stream, format);
                File.WriteAllBytes(path, stream.ToArray());
            }
        }
    }
}
