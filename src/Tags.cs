/// <summary>
/// The tag values a MultiTag can list; it has one value.
/// </summary>
public enum Tags
{
    AGXBucketProp
}
