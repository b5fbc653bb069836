// Stand-in: the program's own ResourceNameResolver, which gives the hidden names of its resources,
// is not here. This one names each resource by its number's own digits, and the .resx files of
// AppResources are keyed by those digits.
using System.Globalization;

/// <summary>
/// Gives the name of a resource for its number
/// </summary>
internal static class ResourceNameResolver
{
    /// <summary>
    /// The resource name for a number: its digits
    /// </summary>
    /// <param name="number">The resource's number</param>
    /// <returns>The name</returns>
    internal static string Resolve(int number)
    {
        return number.ToString(CultureInfo.InvariantCulture);
    }
}
