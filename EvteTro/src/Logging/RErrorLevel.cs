/*
 * Three levels, declared in the order Info (0), Warning (1), Error (2).
 */
namespace EvteTro.Logging
{
    public enum RErrorLevel { Info, Warning, Error }
}
