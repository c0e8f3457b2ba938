/// <summary>
/// Three catalog upload settings: None (0), Upload (1), Protect (2).
/// </summary>
public enum CatalogUpload
{
    None,
    Upload,
    Protect
}
