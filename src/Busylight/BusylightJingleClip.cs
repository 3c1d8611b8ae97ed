/*
 * Jingle clip selection; no named values, so callers cast numbers.
 */
namespace Busylight
{
    public enum BusylightJingleClip
    {
    }
}
