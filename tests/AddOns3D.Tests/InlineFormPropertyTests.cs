using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Landalia.TechnologyCore;
using Landalia.TechnologyCore.ExpertTechnologies;
using LanviTix.Programming.TechnologyCore;
using LanviTix.Properties;
using Xunit;

namespace AddOns3D.Tests
{
    /// <summary>
    /// 074's inline forms on 153's contracts: the parameters of the basis technology's PTP form are shown
    /// in 205's property box through 074's descriptors; an edit there goes into the form and a change of the form
    /// reaches the box.
    /// </summary>
    public class InlineFormPropertyTests
    {
        [Fact]
        public void PtpFormParametersAreShownInThePropertyBoxAndEditedBothWays()
        {
            var technology = new TpBasis();
            Assert.True(technology.TryGetInlineForm("PTP", out var form));
            List<ICommandParameter> parameters = form.Parameters.ToList();

            using (IPropertyBox box = new PropertyBox(() => parameters.Select(p => (IPropertyDescriptor)new InlineFormPropertyDescriptor(p)).ToList()))
            {
                List<IPropertyDescriptor> properties = box.GetProperties().ToList();
                Assert.Equal(parameters.Count, properties.Count);

                IPropertyDescriptor velocity = properties.Single(p => p.Name == "PtpVelocity");
                Assert.Equal("Velocity", velocity.DisplayName);
                Assert.Equal(100.0, System.Convert.ToDouble(velocity.Value));

                velocity.Value = 50.0;
                Assert.Equal(50.0, System.Convert.ToDouble(form.GetParameter("PtpVelocity").Value));

                // A change of the form (e.g. by the KRL import) is reported to the box.
                var changed = new List<string>();
                ((INotifyPropertyChanged)velocity).PropertyChanged += (s, e) => changed.Add(e.PropertyName);
                form.GetParameter("PtpVelocity").Value = 30.0;
                Assert.Equal(30.0, System.Convert.ToDouble(velocity.Value));
                Assert.Contains("Value", changed);
            }
        }
    }
}
