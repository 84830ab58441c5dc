/*
 * Exports the active Revit document's current view to ExportFolder and ExportFileName, either as
 * DWF or as a JPEG image. The abstract base keeps the command data and export purpose, and
 * resolves the document each time it is used. Callers set the folder and file name, then call
 * Export and read its bool result.
 */
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace WelviVio.EZu.ImportExportFile
{
    /// <summary>
    /// 导出文件的用途：上传族时的DWF文件、缩略图
    /// </summary>
    public enum ExportFormat
    {
        EZuDwf,
        EZuThumbnail
    }

    /// <summary>
    /// 把当前文档导出到 ExportFolder\ExportFileName
    /// </summary>
    public abstract class ExportData
    {
        protected readonly ExternalCommandData m_CommandData;
        protected readonly ExportFormat m_Format;

        public string ExportFolder { get; set; }
        public string ExportFileName { get; set; }

        protected ExportData(ExternalCommandData commandData, ExportFormat format)
        {
            m_CommandData = commandData;
            m_Format = format;
        }

        protected Document Document
        {
            // Read on every access, so it follows whichever document is active when Export runs.
            get { return m_CommandData.Application.ActiveUIDocument.Document; }
        }

        public abstract bool Export();
    }

    /// <summary>
    /// 导出DWF文件（当前视图）
    /// </summary>
    public class ExportDWFData : ExportData
    {
        public ExportDWFData(ExternalCommandData commandData, ExportFormat format) : base(commandData, format)
        {
        }

        public override bool Export()
        {
            ViewSet views = new ViewSet();
            // With no active view, the view set stays empty and is still passed to Export.
            if (Document.ActiveView != null)
            {
                views.Insert(Document.ActiveView);
            }
            // Success is whatever Revit's Export reports.
            return Document.Export(ExportFolder, ExportFileName, views, new DWFExportOptions { MergedViews = true });
        }
    }

    /// <summary>
    /// 导出当前视图的图片（缩略图 256 像素）
    /// </summary>
    public class ExportIMGData : ExportData
    {
        public ExportIMGData(ExternalCommandData commandData, ExportFormat format) : base(commandData, format)
        {
        }

        public override bool Export()
        {
            ImageExportOptions options = new ImageExportOptions
            {
                FilePath = Path.Combine(ExportFolder, ExportFileName),
                ExportRange = ExportRange.CurrentView,
                HLRandWFViewsFileType = ImageFileType.JPEGMedium,
                PixelSize = m_Format == ExportFormat.EZuThumbnail ? 256 : 1024
            };
            Document.ExportImage(options);
            // ExportImage returns nothing here, so success is judged by whether the file now
            // exists.
            return File.Exists(options.FilePath);
        }
    }
}
