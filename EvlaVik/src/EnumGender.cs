/// <summary>
/// Specifies the contact gender properties.
/// </summary>
public enum EnumGender
{
    /// <summary>
    /// Indicates that the gender of the contact is unknown.
    /// </summary>
    Gender_Unspecified = 0,
    /// <summary>
    /// Indicates a female contact.
    /// </summary>
    Gender_Female = 1,
    /// <summary>
    /// Indicates a male contact.
    /// </summary>
    Gender_Male = 2
}
