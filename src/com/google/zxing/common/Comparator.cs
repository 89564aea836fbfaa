/*
 * Declares a comparison of two objects that returns an int.
 */
namespace com.google.zxing.common
{
    public interface Comparator
    {
        int compare(System.Object o1, System.Object o2);
    }
}
