// Stand-in for the maker's shared library, string helper (PublicMethod): a small working replacement written from its callers.

public static class PublicMethod
{
    /// <summary>Concatenates the parts in order.</summary>
    public static string StringBuild(params string[] parts)
    {
        return string.Concat(parts);
    }
}
