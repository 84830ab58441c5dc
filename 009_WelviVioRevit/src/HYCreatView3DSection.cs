/*
 * Builds a section-boxed 3D view of a rectangle picked in plan. The constructor stores the
 * document and picked box and at once derives a vertical range from the active view's level.
 * CreatHYSubView3D then orders the box corners and creates the view through document helpers. It
 * clips the view with a section box spanning that range, names it, optionally locks it and copies
 * the active view's discipline settings. The active view must have a generating level when the
 * object is constructed.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI.Selection;
using System;
using System.Collections.Generic;

namespace WelviVio.Revit
{
    public class HYCreatView3DSection
    {
        private Autodesk.Revit.DB.Document doc;
        /// <summary>
        /// Bottom and top of the section box in internal elevation units, set once by
        /// IntialProperty from the constructor.
        /// </summary>
        private double bottomElev;
        private double topElev;
        private Autodesk.Revit.UI.Selection.PickedBox pBox;
        /// <summary>
        /// Plan extents of the picked box after CompareMaxMinPoint has put the smaller coordinate
        /// in each min field; they stay zero until CreatHYSubView3D runs.
        /// </summary>
        private double minX;
        private double maxX;
        private double minY;
        private double maxY;
        /// <summary>
        /// Base name for the new view: the exact name when the default is requested, and the prefix
        /// of numbered names otherwise.
        /// </summary>
        string view3DName = "局部三维视图";

        /// <summary>
        /// Levels are read here, so the view active at construction decides the vertical range, not
        /// the one active when the 3D view is created.
        /// </summary>
        public HYCreatView3DSection(Autodesk.Revit.DB.Document document,Autodesk.Revit.UI.Selection.PickedBox pickBox)
        {
            this.doc = document;
            this.pBox = pickBox;
            this.IntialProperty();
        }

        private void IntialProperty()
        {
            // The bottom of the box sits on the level the active plan view is generated from.
            Level thislevel = this.doc.ActiveView.GenLevel;
            this.bottomElev = this.GetLevelElevation(thislevel);
            // GetUpLevel returns the nearest higher level when one exists, else a level at the
            // same elevation, so the else branch handles the topmost level by adding a fixed
            // amount above it. Example: levels at 0, 12 and 24; active at 12 gives top 24, active
            // at 24 gives top 24 plus that amount.
            if (thislevel.Elevation < this.GetUpLevel(thislevel).Elevation)
            {
                this.topElev = this.GetUpLevel(thislevel).Elevation;
            }
            else
            {
                this.topElev = this.GetUpLevel(thislevel).Elevation  + 9.84251968503937;
            }
            
        }

        /// <summary>
        /// 获取指定标高的高程
        /// </summary>
        /// <param name="level"></param>
        /// <returns></returns>
        private double GetLevelElevation(Autodesk.Revit.DB.Level level)
        {
            double elevation = 0;
            elevation = level.Elevation;
            return elevation;
        }

        /// <summary>
        /// 得到比指定标高高的且最接近指定标高的标高
        /// </summary>
        /// <param name="bLevel"></param>
        /// <returns></returns>
        private Level GetUpLevel(Level bLevel)
        {
            // Scans every level once. A level at the base elevation is kept only while nothing
            // higher has been found. A higher level replaces the candidate when the candidate is
            // not above the base or lies above the new one. The result is the lowest level above
            // the base, else a level at the base elevation, for which the base level itself
            // qualifies.
            Autodesk.Revit.DB.Level level=null;
            Autodesk.Revit.DB.FilteredElementCollector fec = new Autodesk.Revit.DB.FilteredElementCollector(this.doc);
            fec.OfClass(typeof(Autodesk.Revit.DB.Level));
            Autodesk.Revit.DB.FilteredElementIterator feIterator = fec.GetElementIterator();
            feIterator.Reset();
            while (feIterator.MoveNext())
            {
                Autodesk.Revit.DB.Level l1 = feIterator.Current as Autodesk.Revit.DB.Level;
                if (null != l1)
                {
                    if (bLevel.Elevation == l1.Elevation && (null == level || level.Elevation <= bLevel.Elevation))
                    {
                        level = l1;
                    }
                    if (bLevel.Elevation < l1.Elevation && (null == level || level.Elevation <= bLevel.Elevation || l1.Elevation < level.Elevation))
                    {
                        level = l1;
                    }
                }
            }
            return level;
        }

        /// <summary>
        /// 对比用指定的框选列表的坐标的大小
        /// </summary>
        private void CompareMaxMinPoint()
        {
           // A pick can be dragged in any direction, so each axis is swapped when needed to keep
           // min <= max; the box's Z values are not used.
           minX = this.pBox.Min.X;
            maxX = this.pBox.Max.X;
            if (minX > maxX)
            {
                minX = this.pBox.Max.X;
                maxX = this.pBox.Min.X;
            }
            this.minY = this.pBox.Min.Y;
            this.maxY = this.pBox.Max.Y;
            if (this.minY > this.maxY)
            {
                this.minY = this.pBox.Max.Y;
                this.maxY = this.pBox.Min.Y;
            }
        }

        /// <summary>
        /// 创建一个局部的3D视图
        /// </summary>
        /// <param name="useDefault3dViewName">是否使用默认的视图名</param>
        /// <param name="beLockView">是否锁定视图方向</param>
        public Autodesk.Revit.DB.View3D CreatHYSubView3D(bool useDefault3dViewName, bool beLockView)
        {
            // Must run before the box is built, because the min and max fields are only filled
            // here.
            this.CompareMaxMinPoint();
            Autodesk.Revit.DB.BoundingBoxXYZ box = new Autodesk.Revit.DB.BoundingBoxXYZ();
            box.Min = new Autodesk.Revit.DB.XYZ((this.minX),
                                            (this.minY),
                                            (this.bottomElev));
            box.Max = new Autodesk.Revit.DB.XYZ((this.maxX),
                                            (this.maxY),
                                           (this.topElev));

            // Eye point is each coordinate sum divided by three; with direction (1,1,-1) it goes
            // to the document's CreatHYSubView3D helper, and a null result ends this method before
            // any section box or name is applied.
            Autodesk.Revit.DB.XYZ eye = new Autodesk.Revit.DB.XYZ((this.maxX + this.minX) / 3, (this.maxY + this.minY) / 3, (this.bottomElev + this.topElev) / 3);
            Autodesk.Revit.DB.View3D subView3D = this.doc.CreatHYSubView3D(new Autodesk.Revit.DB.XYZ(1, 1, -1), eye);
            if (null == subView3D)
            {
                return null;
            }
            // The section box spans the picked rectangle in plan and bottomElev to topElev
            // vertically.
            subView3D.SetHYSectionBox(box);
            // Passes the field view3DName as the base name; inside Set3dViewName the parameter of
            // the same name shadows the field.
            this.Set3dViewName(this.doc, subView3D, useDefault3dViewName, view3DName);
            if (beLockView)
            {
                subView3D.HYSaveOrientationAndLock();
            }
            this.SetViewDiscipline(subView3D);
            return subView3D;
        }

        /// <summary>
        /// 设置view3D与默认的规范一致
        /// </summary>
        /// <param name="view3D"></param>
        private void SetViewDiscipline(Autodesk.Revit.DB.View3D view3D)
        {
            // VIEW_DISCIPLINE is copied as its stored integer. The sub-discipline is found by
            // parameter name and copied only when the active view has it with a value.
            Autodesk.Revit.DB.Parameter topViewDicpline = this.doc.ActiveView.get_Parameter(BuiltInParameter.VIEW_DISCIPLINE);
            int discipline = topViewDicpline.AsInteger();
            view3D.get_Parameter(BuiltInParameter.VIEW_DISCIPLINE).Set(discipline);
                    Autodesk.Revit.DB.Parameter topSubDiscipline = this.doc.ActiveView.GetParameter("子规程");
                    if (null != topSubDiscipline && topSubDiscipline.HasValue)
                    {
                        string subDpcline0 = topSubDiscipline.AsString();
                        view3D.GetParameter("子规程").Set(subDpcline0);
                    }
        }

        /// <summary>
        /// 设置3D视图的名字
        /// </summary>
        /// <param name="view3d"></param>
        /// <param name="useDefault3dViewName"></param>
        private void Set3dViewName(Autodesk.Revit.DB.Document doc, Autodesk.Revit.DB.View3D view3d, bool useDefault3dViewName,string view3DName)
        {
            // Default naming deletes the first non-template 3D view whose name equals the base
            // name exactly, so the new view can take that name; only one such view is removed.
            if (useDefault3dViewName)//使用默认的3D模式
            {
                Autodesk.Revit.DB.FilteredElementCollector fec = new Autodesk.Revit.DB.FilteredElementCollector(doc);
                Autodesk.Revit.DB.FilteredElementIterator feIterator = fec.OfClass(typeof(Autodesk.Revit.DB.View)).GetElementIterator();
                feIterator.Reset();
                while (feIterator.MoveNext())
                {
                    Autodesk.Revit.DB.View v = feIterator.Current as Autodesk.Revit.DB.View;
                    if (null != v && (!v.IsTemplate) && ViewType.ThreeD == v.ViewType && (v.Name.CompareTo(view3DName) == 0))
                    {
                        doc.DeleteElement(v);
                        break;
                    }
                }
                view3d.Name = view3DName;



            }
            else
            {
                // Numbered naming collects the integer suffix after the last occurrence of the
                // base name in each non-template 3D view name, then uses the largest plus one.
                // Example: base1, base3 and baseX give [1, 3], so the new view is base4; with no
                // numbered views it is base1.
                List<int> nums = new List<int>();
                Autodesk.Revit.DB.FilteredElementCollector fec = new Autodesk.Revit.DB.FilteredElementCollector(doc);
                Autodesk.Revit.DB.FilteredElementIterator feIterator = fec.OfClass(typeof(Autodesk.Revit.DB.View)).GetElementIterator();
                feIterator.Reset();
                while (feIterator.MoveNext())
                {
                    Autodesk.Revit.DB.View v = feIterator.Current as Autodesk.Revit.DB.View;
                    if (null != v && (!v.IsTemplate) && ViewType.ThreeD == v.ViewType)
                    {
                        string viewName = v.Name;
                        string containsStr = view3DName;
                        int viewIndex = viewName.LastIndexOf(containsStr);
                        if (viewIndex > -1)
                        {
                            string intIndex = viewName.Substring(viewIndex + containsStr.Length);
                            // Convert.ToInt32 throws on an empty or non-numeric suffix, including
                            // the bare base name, and the catch skips that view.
                            try
                            {
                                int intnum = System.Convert.ToInt32(intIndex);
                                nums.Add(intnum);
                            }
                            catch (Exception)
                            {

                               
                            }
                           
                        }
                       
                    }
                }
                nums.Sort();
                int num = 0;
                if (nums.Count > 0)
                {
                    num = nums[nums.Count - 1];
                }
                num++;
                view3d.Name = (view3DName + num.ToString());
            }
        }
    }
}
