/*
 * Works out which optional process configs of the selected tool can still be added. From the
 * configs already chosen, the selected tool id and the list of tools, it returns the tool's
 * optional configs whose runtime type is not yet among the chosen ones. It returns an empty list
 * whenever an input is missing or of the wrong type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TorvaRen;
using Processes;
using Processes.Tools;

namespace ProcessesGUI.ProcessEditor
{
    public class AvailableProcessConfigsConverter : System.Windows.Data.IMultiValueConverter
    {
        //ProcessConfigs, SelectedToolId, Tools
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length >= 3)
            {
                var selectedConfigs = values[0] as IEnumerable<IProcessConfig>;
                if (values[1] is CommonToolIds selectedToolId)
                {
                    if (selectedConfigs != null)
                    {
                        var availableTools = values[2] as IEnumerable<ITool>;
                        if (availableTools != null)
                        {
                            var selectedToolConfigs = availableTools.FirstOrDefault(t => t.ToolNumber == selectedToolId)?.OptionalProcessConfigs;
                            if (selectedToolConfigs == null)
                            {
                                return new List<IProcessConfig>();
                            }

                            // Configs are matched by runtime type, not by instance. Two configs of
                            // the same type in either list make ToDictionary throw.
                            var selectableTypes = selectedToolConfigs.ToDictionary(o => o.GetType(), o => o);
                            var selectedTypes = selectedConfigs.ToDictionary(o => o.GetType(), o => o);

                            // For example, if the tool offers types A, B and C and A is already
                            // chosen, the configs of types B and C come back.
                            return selectableTypes.Where(kvp => !selectedTypes.ContainsKey(kvp.Key)).Select(kvp => kvp.Value).ToList();
                        }
                    }
                }
            }

            return new List<IProcessConfig>();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
