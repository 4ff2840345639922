/*
 * Three enums with no named members; their values can only come from cast integers.
 */
namespace Talmenix.Uno.UniApi.DataConvert
{
    public enum SelfADUniDataType { }
    public enum ParentCenterVerifyType { }
    public enum UniApiSocialPlatform { }
}
