/*
 * Gives each string key a colour from a fixed palette of twelve and remembers the choice, so a key
 * keeps the same colour on later calls. New keys take palette entries in order and wrap after the
 * twelfth, so a thirteenth new key reuses the first colour.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Drawing;

namespace EvteTro.Colouring
{
    public class ColourDictionary
    {
        public Color For(string key)
        {
            // The pointer starts at -1 and is advanced before use, so the first new key gets index
            // 0, the twelfth gets index 11 and the thirteenth wraps back to 0.
            return _dictionary.GetOrAdd(key, k => _colors[_pointer = (_pointer + 1) % _colors.Count]);
        }

        public void AssignColours(IEnumerable<string> keys)
        {
            foreach (string key in keys) For(key);
        }

        public void AssignColours<T>() where T : System.Enum
        {
            AssignColours(System.Enum.GetNames(typeof(T)));
        }

        readonly List<Color> _colors = new List<Color>
        {
            Color.FromArgb(255, 166, 206, 227), Color.FromArgb(255, 31, 120, 180), Color.FromArgb(255, 178, 223, 138), Color.FromArgb(255, 51, 160, 44),
            Color.FromArgb(255, 251, 154, 153), Color.FromArgb(255, 227, 26, 28), Color.FromArgb(255, 253, 191, 111), Color.FromArgb(255, 255, 127, 0),
            Color.FromArgb(255, 202, 178, 214), Color.FromArgb(255, 106, 61, 154), Color.FromArgb(255, 255, 255, 153), Color.FromArgb(255, 177, 89, 40)
        };

        readonly ConcurrentDictionary<string, Color> _dictionary = new ConcurrentDictionary<string, Color>();

        int _pointer = -1;
    }
}
