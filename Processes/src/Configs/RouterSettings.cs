/*
 * Holds the router spindle speed as one integer property, labelled for display and tagged with an
 * allowed range, under a display name, description and embedded image string.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using EvteTro.Annotation;
using EvteTro.DISerialization;
using Newtonsoft.Json;

namespace Processes.Configs
{
    [ImageDescriber(name: "Router Settings",
        description: "Control the set up of the router.",
        image: "iVBORw0KGgoAAAANSUhEUgAAACEAAAAhCAYAAABX5MJvAAAAAXNSR0IArs4c6QAAAARnQU1BAACxjwv8YQUAAAAJcEhZcwAACxEAAAsRAX9kX5EAAAGISURBVFhH7ZfBUcMwFERdQkpICSmAQ06cOXOiBEqgBEqgBEpICSmBEtKB2a+JPd+f9yV5huBhJod3yMraXcWWnAwPj887cRbjRpyHcRy3LGKZu1JioyKlgGXPJf64yFzgRwnDBsXxxswFjEWBGtfJtCriS7yTD4EiIdNWiRIsDjS/BoqEzKlEGiztKWoZKBIynUpUg8WHuAhJy/EMFAmZ2gPbDPbEazNQbKGANNgT52WgSMh0L5rBnuiRgSIh0zVbtBA9MlAkZHo/JwoypxL2DngTi2B9tp304rUaKBIynUpY8KvYh/ESLD5FKenHa6BIXEOawR5/bQ0Ua8i8GuyJczNQJGRq50Qz2BM9MlAkZPrvzony8JIPgSIh01YJ3DU9oEjIPDsn0u3qtRooEjK9nxMLZG5b1b6J0xSWEedmoEjI1FZttwIDieiRgWKGjO256P1R8/uv8gmZ2zdSuxX2Sj/S3AwUe1CQPRexgP2eWPy76gHFXhR4ELby1av3oLgGW7lBY32MwzfT9mr5XTUJGAAAAABJRU5ErkJggg==",
        null)]
    public class RouterSettings : IProcessConfig, IZebraExtendable
    {
        /// <summary>
        /// Both range ends are inclusive, so 0 and 50000 both pass, and the default of 50000 sits
        /// exactly on the upper bound.
        /// </summary>
        [Display(Name = "Spindle Speed (rpm)", Order = 1)]
        [Description("The rotation speed of the router in rotations per minute (RPM).")]
        [Range(0, 50_000, ErrorMessage = "The speed of the router must be between 0 and 50000.")]
        public int SpindleSpeed { get; set; } = 50_000;

        /// <summary>
        /// Public parameterless constructor, so an instance can be created without arguments and
        /// filled in through the setter.
        /// </summary>
        public RouterSettings() : base()
        {

        }
    }
}
