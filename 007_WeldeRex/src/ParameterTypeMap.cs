/*
 * Builds a two-level lookup from Chinese unit labels to Revit ParameterType values, grouped by
 * discipline. The outer key is a group label (公共, 结构, HVAC, 电气, 管道, 能量), and the inner key picks
 * one parameter type within that group. All entries are added in the constructor, so every new
 * instance carries its own full set and nothing is shared between instances. Inner labels repeat
 * across groups with different results, so a lookup needs both keys: 坡度 yields Slope under 公共,
 * HVACSlope under HVAC and PipingSlope under 管道.
 */
using System.Collections.Generic;

using Autodesk.Revit.DB;

namespace WeldeRex
{
    public class ParameterTypeMap
    {
        /// <summary>
        /// Public, writable field mapping each group label to its inner map, so callers can add or
        /// change entries after construction. Reading a missing group or label through the indexer
        /// throws KeyNotFoundException, while TryGetValue returns false instead, so code that takes
        /// labels from outside input should prefer the latter.
        /// </summary>
        public Dictionary<string, Dictionary<string, ParameterType>> Map = new Dictionary<string, Dictionary<string, ParameterType>>();
        /// <summary>
        /// Fills the six groups one after another; no method of this class adds to Map, so its
        /// content is fixed by the time the constructor returns.
        /// </summary>
        public ParameterTypeMap()
        {
            var dict_CommomMap = new Dictionary<string, ParameterType>();

            // Dictionary.Add throws ArgumentException on a key that is already present, so a
            // duplicate label inside one group, or a repeated group key in Map, makes the
            // constructor throw and no instance is created. The same label in different groups is
            // fine because each group has its own dictionary.
            dict_CommomMap.Add("文字", ParameterType.Text);
            dict_CommomMap.Add("整数", ParameterType.Integer);
            dict_CommomMap.Add("数值", ParameterType.Number);
            dict_CommomMap.Add("长度", ParameterType.Length);
            dict_CommomMap.Add("面积", ParameterType.Area);
            dict_CommomMap.Add("体积", ParameterType.Volume);
            dict_CommomMap.Add("角度", ParameterType.Angle);
            dict_CommomMap.Add("坡度", ParameterType.Slope);
            dict_CommomMap.Add("货币", ParameterType.Currency);
            dict_CommomMap.Add("质量密度", ParameterType.MassDensity);
            dict_CommomMap.Add("URL", ParameterType.URL);
            dict_CommomMap.Add("材质", ParameterType.Material);
            dict_CommomMap.Add("是/否", ParameterType.YesNo);

            Map.Add("公共", dict_CommomMap);

            var dict_Structure = new Dictionary<string, ParameterType>();

            // Group stored under 结构; for example 速度 here gives StructuralVelocity, while the same
            // label under 管道 gives PipingVelocity.
            dict_Structure.Add("力", ParameterType.Force);
            dict_Structure.Add("线分布力", ParameterType.LinearForce);
            dict_Structure.Add("面分布力", ParameterType.AreaForce);
            dict_Structure.Add("力矩", ParameterType.Moment);
            dict_Structure.Add("线性弯矩", ParameterType.LinearMoment);
            dict_Structure.Add("应力", ParameterType.Stress);
            dict_Structure.Add("容重", ParameterType.UnitWeight);
            dict_Structure.Add("重量", ParameterType.Weight);
            dict_Structure.Add("质量", ParameterType.Mass);
            dict_Structure.Add("质量/单位面积", ParameterType.MassPerUnitArea);
            dict_Structure.Add("热膨胀系数", ParameterType.ThermalExpansion);
            dict_Structure.Add("点弹性系数", ParameterType.ForcePerLength);
            dict_Structure.Add("线弹性系数", ParameterType.LinearForcePerLength);
            dict_Structure.Add("面弹性系数", ParameterType.AreaForcePerLength);
            dict_Structure.Add("弹性转动线刚度", ParameterType.LinearForceLengthPerAngle);
            dict_Structure.Add("位移/偏移", ParameterType.DisplacementDeflection);
            dict_Structure.Add("旋转", ParameterType.Rotation);
            dict_Structure.Add("周期", ParameterType.Period);
            dict_Structure.Add("频率", ParameterType.StructuralFrequency);
            dict_Structure.Add("角频率", ParameterType.Pulsation);
            dict_Structure.Add("速度", ParameterType.StructuralVelocity);
            dict_Structure.Add("加速度", ParameterType.Acceleration);
            // 能量 maps to ParameterType.Energy here and again in the 能量 group at the end, so the
            // same type is reachable by two key pairs; 能量 is also itself a group key.
            dict_Structure.Add("能量", ParameterType.Energy);
            dict_Structure.Add("钢筋体积", ParameterType.ReinforcementVolume);
            dict_Structure.Add("钢筋长度", ParameterType.ReinforcementLength);
            dict_Structure.Add("钢筋面积", ParameterType.ReinforcementArea);
            dict_Structure.Add("钢筋面积/单位长度", ParameterType.ReinforcementAreaPerUnitLength);
            dict_Structure.Add("钢筋间距", ParameterType.ReinforcementSpacing);
            dict_Structure.Add("钢筋保护层", ParameterType.ReinforcementCover);
            dict_Structure.Add("钢筋直径", ParameterType.BarDiameter);
            dict_Structure.Add("裂痕宽度", ParameterType.CrackWidth);
            dict_Structure.Add("截面尺寸", ParameterType.SectionDimension);
            dict_Structure.Add("截面属性", ParameterType.SectionProperty);
            dict_Structure.Add("截面面积", ParameterType.SectionArea);
            dict_Structure.Add("截面模量", ParameterType.SectionModulus);
            dict_Structure.Add("惯性矩", ParameterType.MomentOfInertia);
            dict_Structure.Add("翘曲常数", ParameterType.WarpingConstant);
            dict_Structure.Add("质量/单位长度", ParameterType.MassPerUnitLength);
            dict_Structure.Add("重量/单位长度", ParameterType.WeightPerUnitLength);
            dict_Structure.Add("表面积/单位长度", ParameterType.SurfaceArea);

            Map.Add("结构", dict_Structure);

            var dict_HVAC = new Dictionary<string, ParameterType>();

            // Seven labels in this group (密度, 摩擦, 压力, 温度, 粗糙度, 粘度, 坡度) also appear under 管道, where
            // they map to the Piping-prefixed types instead of the HVAC ones; 功率, 功率密度 and 温度
            // likewise reappear under 电气 with Electrical types.
            dict_HVAC.Add("密度", ParameterType.HVACDensity);
            dict_HVAC.Add("摩擦", ParameterType.HVACFriction);
            dict_HVAC.Add("功率", ParameterType.HVACPower);
            dict_HVAC.Add("功率密度", ParameterType.HVACPowerDensity);
            dict_HVAC.Add("压力", ParameterType.HVACPressure);
            dict_HVAC.Add("温度", ParameterType.HVACTemperature);
            dict_HVAC.Add("风量", ParameterType.HVACAirflow);
            dict_HVAC.Add("风管尺寸", ParameterType.HVACDuctSize);
            dict_HVAC.Add("横截面", ParameterType.HVACCrossSection);
            dict_HVAC.Add("热增益", ParameterType.HVACHeatGain);
            dict_HVAC.Add("粗糙度", ParameterType.HVACRoughness);
            dict_HVAC.Add("粘度", ParameterType.HVACViscosity);
            dict_HVAC.Add("气流密度", ParameterType.HVACAirflowDensity);
            dict_HVAC.Add("冷负荷", ParameterType.HVACCoolingLoad);
            dict_HVAC.Add("热负荷", ParameterType.HVACHeatingLoad);
            dict_HVAC.Add("冷负荷除以面积", ParameterType.HVACCoolingLoadDividedByArea);
            dict_HVAC.Add("热负荷除以面积", ParameterType.HVACHeatingLoadDividedByArea);
            dict_HVAC.Add("冷负荷除以体积", ParameterType.HVACCoolingLoadDividedByVolume);
            dict_HVAC.Add("热负荷除以体积", ParameterType.HVACHeatingLoadDividedByVolume);
            dict_HVAC.Add("风量除以体积", ParameterType.HVACAirflowDividedByVolume);
            dict_HVAC.Add("风量除以冷负荷", ParameterType.HVACAirflowDividedByCoolingLoad);
            dict_HVAC.Add("面积除以冷负荷", ParameterType.HVACAreaDividedByCoolingLoad);
            dict_HVAC.Add("面积除以热负荷", ParameterType.HVACAreaDividedByHeatingLoad);
            dict_HVAC.Add("坡度", ParameterType.HVACSlope);
            dict_HVAC.Add("系数", ParameterType.HVACFactor);
            dict_HVAC.Add("风管隔热层厚度", ParameterType.HVACDuctInsulationThickness);
            dict_HVAC.Add("风管内衬厚度", ParameterType.HVACDuctLiningThickness);

            // Keys use the default string comparer, which is ordinal and case-sensitive, so hvac,
            // or a label with extra spaces, will not match this entry.
            Map.Add("HVAC", dict_HVAC);

            var dict_Electric = new Dictionary<string, ParameterType>();

            dict_Electric.Add("电流", ParameterType.ElectricalCurrent);
            dict_Electric.Add("电压", ParameterType.ElectricalPotential);
            // 频率 also appears under 结构, where it gives StructuralFrequency rather than
            // ElectricalFrequency.
            dict_Electric.Add("频率", ParameterType.ElectricalFrequency);
            dict_Electric.Add("照度", ParameterType.ElectricalIlluminance);
            dict_Electric.Add("亮度", ParameterType.ElectricalLuminance);
            dict_Electric.Add("光通量", ParameterType.ElectricalLuminousFlux);
            dict_Electric.Add("发光强度", ParameterType.ElectricalLuminousIntensity);
            dict_Electric.Add("效力", ParameterType.ElectricalEfficacy);
            dict_Electric.Add("瓦特", ParameterType.ElectricalWattage);
            dict_Electric.Add("色温", ParameterType.ColorTemperature);
            dict_Electric.Add("功率", ParameterType.ElectricalPower);
            dict_Electric.Add("视在功率", ParameterType.ElectricalApparentPower);
            dict_Electric.Add("功率密度", ParameterType.ElectricalPowerDensity);
            dict_Electric.Add("电阻率", ParameterType.ElectricalResistivity);
            dict_Electric.Add("线径", ParameterType.WireSize);
            dict_Electric.Add("温度", ParameterType.ElectricalTemperature);
            dict_Electric.Add("电缆桥架尺寸", ParameterType.ElectricalCableTraySize);
            dict_Electric.Add("线管尺寸", ParameterType.ElectricalConduitSize);
            dict_Electric.Add("需求系数", ParameterType.ElectricalDemandFactor);
            dict_Electric.Add("极数", ParameterType.NumberOfPoles);
            dict_Electric.Add("负荷分类", ParameterType.LoadClassification);

            Map.Add("电气", dict_Electric);

            var dict_Pipe = new Dictionary<string, ParameterType>();

            // Keys here mirror several HVAC labels: Map["管道"]["压力"] returns PipingPressure, while
            // Map["HVAC"]["压力"] returns HVACPressure.
            dict_Pipe.Add("密度", ParameterType.PipingDensity);
            dict_Pipe.Add("流量", ParameterType.PipingFlow);
            dict_Pipe.Add("摩擦", ParameterType.PipingFriction);
            dict_Pipe.Add("压力", ParameterType.PipingPressure);
            dict_Pipe.Add("温度", ParameterType.PipingTemperature);
            dict_Pipe.Add("速度", ParameterType.PipingVelocity);
            dict_Pipe.Add("粘度", ParameterType.PipingViscosity);
            dict_Pipe.Add("管道尺寸",  ParameterType.PipeSize);
            dict_Pipe.Add("粗糙度", ParameterType.PipingRoughness);
            dict_Pipe.Add("体积", ParameterType.PipingVolume);
            dict_Pipe.Add("坡度", ParameterType.PipingSlope);
            dict_Pipe.Add("管道隔热层厚度", ParameterType.PipeInsulationThickness);
            dict_Pipe.Add("卫浴装置当量", ParameterType.FixtureUnit);

            Map.Add("管道", dict_Pipe);

            // The group key 能量 equals one of its own inner labels, so Map["能量"]["能量"] is a valid
            // lookup that returns ParameterType.Energy.
            var dict_Energy = new Dictionary<string, ParameterType>();

            dict_Energy.Add("能量", ParameterType.Energy);
            dict_Energy.Add("传热系数", ParameterType.HVACCoefficientOfHeatTransfer);
            dict_Energy.Add("热阻", ParameterType.HVACThermalResistance);
            dict_Energy.Add("热质量", ParameterType.HVACThermalMass);
            dict_Energy.Add("热传导率", ParameterType.HVACThermalConductivity);
            dict_Energy.Add("比热", ParameterType.HVACSpecificHeat);
            dict_Energy.Add("蒸汽比热", ParameterType.HVACSpecificHeatOfVaporization);
            dict_Energy.Add("渗透性", ParameterType.HVACPermeability);

            // Map now holds six groups; code that lists them should not rely on Dictionary
            // enumeration order, which the type does not guarantee.
            Map.Add("能量", dict_Energy);
        }

    }
}
