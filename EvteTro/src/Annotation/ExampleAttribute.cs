/*
 * Attribute that attaches one worked example to a class: a scenario, its solution and the result,
 * plus an optional title, description and JSON text, and up to three images with captions.
 * AllowMultiple lets one class carry several examples, while Inherited = false keeps subclasses
 * from picking up the examples of their base.
 */
using System;

namespace EvteTro.Annotation
{
    [AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
    public class ExampleAttribute : Attribute
    {
        /// <summary>
        /// Only scenario, solution and result are required; every other argument may be null and
        /// can be left off from the end.
        /// </summary>
        public ExampleAttribute(string? title, string? description, string scenario, string solution, string result, string? json = null, 
                                string? settingsImage = null, string? settingsImageCaption = null, string? solutionImage = null, string? solutionImageCaption = null, 
                                string? resultImage = null, string? resultImageCaption = null)
        {
            Title = title;
            Description = description;
            Scenario = scenario;
            Solution = solution;
            Result = result;
            Json = json;
            SettingsImage = settingsImage;
            SettingsImageCaption = settingsImageCaption;
            SolutionImage = solutionImage;
            SolutionImageCaption = solutionImageCaption;
            ResultImage = resultImage;
            ResultImageCaption = resultImageCaption;
        }

        public string? Title { get; }
        public string? Description { get; }
        public string Scenario { get; }
        public string? Json { get; }
        public string Solution { get; }
        public string Result { get; }
        public string? SettingsImage { get; }
        public string? SettingsImageCaption { get; }
        public string? SolutionImage { get; }
        public string? SolutionImageCaption { get; }
        public string? ResultImage { get; }
        public string? ResultImageCaption { get; }
    }
}
