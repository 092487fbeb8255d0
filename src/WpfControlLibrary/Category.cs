/*
 * Defines the two categories, AB and CD, passed to text-loading calls.
 */
namespace WpfControlLibrary
{
    public enum Categor
    {
        AB,
        CD
    }
}
