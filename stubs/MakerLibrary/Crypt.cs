// Stand-in for the maker's shared library, crypto helper (Crypt): a placeholder; the stored id stays hidden (no decoder here).

public static class Crypt
{
    /// <summary>Always returns an empty string: the stored id is not decoded.</summary>
    public static string Decrypt(string data)
    {
        return string.Empty;
    }
}
