/*
 * Declares an empty class with no fields, properties or methods.
 */
namespace SoftwareApotek.Class
{
    public class BarangClass
    {
    }
}
