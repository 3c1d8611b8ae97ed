/*
 * Red, green and blue components of a colour as integers.
 */
namespace Busylight
{
    public interface IBusylightColor
    {
        int RedRgbValue { get; set; }

        int GreenRgbValue { get; set; }

        int BlueRgbValue { get; set; }
    }
}
