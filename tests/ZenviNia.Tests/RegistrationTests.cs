/*
 * Tests how the component assembly registers. An empty definition is run first, so the add-on
 * loads without aborting. Then every concrete GH_Component subclass in the assembly is created by
 * reflection and checked for a distinct non-empty guid, names and categories, a readable icon and
 * named parameters. Each problem is gathered into a list rather than stopping the loop, so one run
 * reports every failing type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Grasshopper.Kernel;
using Xunit;

namespace ZenviNia.Tests
{
    public class RegistrationTests
    {
        /// <summary>As the add-on loads the component assembly: its priority loaders run, then every component is made and described.</summary>
        [Fact]
        public void EveryComponentRegisters()
        {
            Assert.DoesNotContain(": Abort", HostRun.Definition());
            // Icon is a non-public instance property of GH_DocumentObject, so it is read by
            // reflection.
            PropertyInfo icon = typeof(GH_DocumentObject).GetProperty("Icon", BindingFlags.Instance | BindingFlags.NonPublic);
            List<string> faults = new List<string>();
            Dictionary<Guid, string> guids = new Dictionary<Guid, string>();
            Type[] types = typeof(ZenviNia.Structure.StructNodeRestraint).Assembly.GetTypes();
            foreach (Type type in types.Where(t => t.IsSubclassOf(typeof(GH_Component)) && !t.IsAbstract))
            {
                try
                {
                    GH_Component component = (GH_Component)Activator.CreateInstance(type);
                    Guid id = component.ComponentGuid;
                    // An empty guid or one already seen is recorded; for a duplicate, the type
                    // that first used it is named as well.
                    if (id == Guid.Empty || guids.ContainsKey(id))
                        faults.Add(type.Name + ": guid " + id + (id == Guid.Empty ? "" : " also " + guids[id]));
                    guids[id] = type.Name;
                    foreach (string text in new[] { component.Name, component.NickName, component.Category, component.SubCategory })
                        if (string.IsNullOrEmpty(text))
                            faults.Add(type.Name + ": a name or category is empty");
                    GH_Exposure exposure = component.Exposure;
                    // Reading the icon runs its getter, and any exception it throws lands in the
                    // catch block.
                    icon.GetValue(component, null);
                    if (component.Params.Output.Count == 0 || component.Params.Input.Concat(component.Params.Output).Any(p => string.IsNullOrEmpty(p.Name)))
                        faults.Add(type.Name + ": no outputs, or a parameter without a name");
                }
                catch (Exception e)
                {
                    // Activator wraps constructor exceptions in TargetInvocationException, so the
                    // inner exception is reported.
                    faults.Add(type.Name + ": " + (e is TargetInvocationException ? e.InnerException : e));
                }
            }
            // Fewer than about 250 components means the scan itself went wrong, not that
            // everything passed.
            Assert.True(guids.Count > 250, guids.Count + " components");
            Assert.Empty(faults);
        }

        /// <summary>The curve picker registers every option it offers, the seventh last.</summary>
        [Fact]
        public void CurvePickerRegistersItsOptions()
        {
            // The curve picker built with these arguments must record index 7 for its seventh
            // option.
            Assert.Equal(7, new GetCurvesWithOptions("Curves", 1, 0.01, 1).optionInteger4Index);
        }
    }
}
