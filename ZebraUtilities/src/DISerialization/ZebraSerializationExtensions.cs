/*
 * Saves a file-saveable object through the shared serializer, replacing its stored file name first
 * if one is given.
 */
namespace ZebraUtilities.DISerialization
{
    public static class ZebraSerializationExtensions
    {
        public static void Save(this IFileSaveable obj, string newFileName = null)
        {
            if (newFileName != null) obj.FileName = newFileName;
            ZebraSerialization.Instance.SaveObj(obj, obj.FileName);
        }
    }
}
