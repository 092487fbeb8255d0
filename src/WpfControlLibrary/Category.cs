namespace WpfControlLibrary
{
    using System.Data.Common;

    public enum Categor
    {
        AB,
        CD
    }
}
