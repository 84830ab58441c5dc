// Stand-in for Revit's API view parameters (name, family, associated level, underlay, crop
// region, scope box) and scope boxes (elements of the category OST_VolumeOfInterest, which
// Revit's API gives as plain elements). A view keeps its underlay and scope box ids in its
// data; a scope box keeps the four corners of its base and its height, so rotating or moving
// it really turns or shifts its corners.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public partial class View
    {
        /// <summary>Whether the view has a crop region (plans, sections, elevations, details, 3D).</summary>
        internal bool CanBeCropped
        {
            get
            {
                switch (ViewType)
                {
                    case ViewType.FloorPlan: case ViewType.CeilingPlan: case ViewType.AreaPlan: case ViewType.EngineeringPlan:
                    case ViewType.Elevation: case ViewType.Section: case ViewType.Detail: case ViewType.ThreeD: return true;
                }
                return false;
            }
        }

        internal override Parameter GetComputedParameter(BuiltInParameter bip)
        {
            switch (bip)
            {
                case BuiltInParameter.VIEW_NAME: return Parameter.Computed(this, bip, "视图名称", () => Name, v => Name = (string)v);
                case BuiltInParameter.VIEW_FAMILY:
                    var type = m_document.GetElement(m_typeId) as ViewFamilyType;
                    return Parameter.Computed(this, bip, "族", () => type == null ? ViewType.ToString() : type.ViewFamily.ToString());
                case BuiltInParameter.PLAN_VIEW_LEVEL:
                    return this is ViewPlan ? Parameter.Computed(this, bip, "相关标高", () => GenLevel == null ? "" : GenLevel.Name) : null;
                case BuiltInParameter.PLAN_VIEW_UNDERLAY_ID:
                    return this is ViewPlan ? Parameter.Computed(this, bip, "基线", () => GetData("UnderlayId", ElementId.InvalidElementId), v => SetData("UnderlayId", v)) : null;
                case BuiltInParameter.VIEWER_CROP_REGION:
                    return CropParameter(bip, "裁剪视图", () => CropBoxActive, v => CropBoxActive = v);
                case BuiltInParameter.VIEWER_CROP_REGION_VISIBLE:
                    return CropParameter(bip, "裁剪区域可见", () => CropBoxVisible, v => CropBoxVisible = v);
                case BuiltInParameter.VIEWER_VOLUME_OF_INTEREST_CROP:
                    return CanBeCropped ? Parameter.Computed(this, bip, "范围框", () => GetData("ScopeBoxId", ElementId.InvalidElementId), v => SetData("ScopeBoxId", v)) : null;
            }
            return base.GetComputedParameter(bip);
        }

        /// <summary>A yes/no crop parameter; read-only in a view without a crop region.</summary>
        private Parameter CropParameter(BuiltInParameter bip, string name, Func<bool> get, Action<bool> set)
        {
            return Parameter.Computed(this, bip, name, () => get(), CanBeCropped ? v => set((int)v != 0) : (Action<object>)null);
        }
    }

    /// <summary>A scope box: its base corners (in order) and its height.</summary>
    internal class ScopeBox : Element
    {
        internal ScopeBox() { m_category = BuiltInCategory.OST_VolumeOfInterest; }

        internal override List<XYZ> GetExtentPoints()
        {
            var corners = GetData("Corners", new List<XYZ>());
            var up = XYZ.BasisZ * GetData("Height", 0.0);
            return corners.Concat(corners.Select(c => c + up)).ToList();
        }

        internal override void OnTransformed(Transform t)
        {
            Data["Corners"] = GetData("Corners", new List<XYZ>()).Select(c => t.OfPoint(c)).ToList();
        }
    }
}
