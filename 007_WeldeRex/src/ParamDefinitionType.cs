/*
 * Enumerates parameter definition kinds and parameter groups. FamilyParam and Default share
 * CustomParam's value 0, so those three names are one value in comparisons.
 */
namespace WeldeRex
{
    /// <summary>
    /// 参数定义类型
    /// </summary>
    public enum ParamDefinitionType
    {
        CustomParam = 0,
        FamilyParam = CustomParam,
        Default = CustomParam,
        TypeParam = 1,
        InstanceParam = 2,
        CaregoryParam = 3,
        ShareParam = 4
    }

    /// <summary>
    /// 参数分组
    /// </summary>
    public enum ParameterGroup
    {
        Common = 0,
        Structural = 1,
        HVAC = 2,
        Electrical = 3,
        Piping = 4,
        Energy = 5
    }
}
