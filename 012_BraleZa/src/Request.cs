using System.Threading;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace BraleZa
{
    /// <summary>
    /// 模型浏览器交给 Revit 执行的请求
    /// </summary>
    public enum RequestId : int
    {
        None = 0,
        SetVisible = 1
    }

    /// <summary>
    /// 非模态对话框的请求：Make 记下请求并触发外部事件，RequestHandler 在 Revit 空闲时 Take 出来执行
    /// </summary>
    public class Request
    {
        private int m_request = (int)RequestId.None;
        private ExternalEvent m_event;

        public Request()
        {
            m_event = ExternalEvent.Create(new RequestHandler(this));
        }

        public RequestId Take()
        {
            return (RequestId)Interlocked.Exchange(ref m_request, (int)RequestId.None);
        }

        public void Make(RequestId request)
        {
            Interlocked.Exchange(ref m_request, (int)request);
            m_event.Raise();
        }
    }

    /// <summary>
    /// 外部事件：在当前视图中隐藏或显示模型浏览器勾选变化的构件
    /// </summary>
    public class RequestHandler : IExternalEventHandler
    {
        private Request m_request;

        public RequestHandler(Request request)
        {
            m_request = request;
        }

        public string GetName()
        {
            return "模型浏览器";
        }

        public void Execute(UIApplication app)
        {
            if (m_request.Take() != RequestId.SetVisible)
            {
                return;
            }
            DlgModelView dlg = DlgModelView.GetInstance(app);
            if (dlg.es.Count == 0)
            {
                return;
            }
            View view = app.ActiveUIDocument.Document.ActiveView;
            Transaction tr = new Transaction(view.Document, "SetVisible");
            tr.Start();
            if (dlg.vis)
            {
                view.UnhideElements(dlg.es);
            }
            else
            {
                view.HideElements(dlg.es);
            }
            tr.Commit();
            dlg.es.Clear();
        }
    }
}
