/*
 * Prints every option of an InstallationOptionsFramework built over bundle variables taken from
 * the command line, each with its value and any validation message.
 */
namespace Contrast.Bootstrapper.Application.Example
{
    using System;
    using Burn;
    using Contrast.Bootstrapper.Application.Models;

    public static class Program
    {
        /// <param name="args">NAME=value pairs, as a bundle's command line sets its variables.</param>
        public static void Main(string[] args)
        {
            var options = new InstallationOptionsFramework(new BurnEngine(args).Engine);
            foreach (var property in typeof(InstallationOptionsFramework).GetProperties())
            {
                // Skips Error, which the base class declares, and the indexer, which GetValue
                // can't read without an index argument.
                if (property.DeclaringType != typeof(InstallationOptionsFramework) || property.GetIndexParameters().Length > 0)
                {
                    continue;
                }

                var message = options[property.Name];
                // With no arguments, InstallDirectory prints as "InstallDirectory: (none) -- The
                // Installation Directory is required."
                Console.WriteLine($"{property.Name}: {property.GetValue(options) ?? "(none)"}{(message == null ? string.Empty : " -- " + message)}");
            }
        }
    }
}
