/*
 * Describes one setting, how many times a process is applied, as a plain class whose single
 * integer property carries display labels and a declared range, under a name, description and
 * embedded image string.
 */
using System;
using EvteTro.Annotation;
using EvteTro.DISerialization;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel;

namespace Processes.Configs
{
    [ImageDescriber(name:"Repeat Passes",
        description: "Repeatedly apply this process a number of times.",
        image:
        "iVBORw0KGgoAAAANSUhEUgAAACAAAAAgCAYAAABzenr0AAABF0lEQVRYhe3UL0sEQRzG8c+dmvUlWAWLVTdY3Gy+cGARg8VkEdR3IFiMYrgmahDhygmeWgSDVThfgOGyRZljBZG7OXWRA50vDLMsvz/PPjO/lUgkEv+eSpbXBnmwhet2s9GKmRTJD3SwgdNBAdVI8gJOsry2OqRJjOlQA63i+VsCJjCJAzxkeW29hJDFwo0dTH1VwFixVzCLfRxmeW3+pyqwjXssv78Id+C1RMEyXGIl5sBv0zuWUQoIdEcpIEzHUrW4ZP3WxaeEG2xG4vutfjwVI76Gu/GIwpdiv8UjjnFW4ou72MNRMZI9Ykcwg2eco95uNso0D3/COex+bB6IORAa77ebjU4kZhjB7jquStRIJBKJvwzeAIcBNO8r3ncaAAAAAElFTkSuQmCC",
        null)]
    public class RepeatPasses : IProcessConfig, IZebraExtendable
    {
        /// <summary>
        /// The range is only metadata that a validator reads, so assigning 0 or 5000 still
        /// succeeds; the default of 2 lies inside it.
        /// </summary>
        [Display(Name = "Total Passes", Description = "Total number of times to repeat this process application.")]
        [Range(1, 1000)]
        public int TotalPasses { get; set; } = 2;

        public RepeatPasses() : base()
        {

        }
    }
}
