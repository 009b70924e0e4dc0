namespace EvteTro.DISerialization
{
    public static class ZebraSerializationExtensions
    {
        /// <summary>
        ///     Save this object to disk. Will use the object's current filename if one is not provided.
        /// </summary>
        public static bool Save(this IFileSaveable obj, string newFileName = null)
        {
            if (newFileName != null)
            {
                obj.FileName = newFileName;
            }

            return ZebraSerialization.Instance.SaveObj(obj, obj.FileName);
        }
    }
}
