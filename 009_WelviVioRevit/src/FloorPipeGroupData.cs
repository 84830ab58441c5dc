/*
 * Groups one heating loop's regular and irregular coil settings with its total pipe length and two
 * pipe ids.
 */
using Autodesk.Revit.DB;

namespace WelviVio.Revit
{
    //构成一个地热回路的基本数据
    public class FloorPipeGroupData
    {
        //绘制地热盘管基本参数
        public DrawFloorPipeData drawFloorPipeData;
        public DrawYxFloorPipeData drawYxFloorPipeData;
        public double PipesLength;
        public ElementId PipeInId;
        public ElementId PipeLastId;

    }
}
