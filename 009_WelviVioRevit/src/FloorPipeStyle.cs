namespace WelviVio.Revit
{
    /// <summary>地暖盘管布置样式</summary>
    public enum FloorPipeStyle { Style0, Style1, Style2, Style3, Style4 }
}
