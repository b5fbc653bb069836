/*
 * Checks the image and string resource lookups under the default culture and again under de-DE.
 */
using System.Globalization;
using Xunit;

namespace Tests
{
    public class ResourceTests
    {
        [Fact]
        public void LookUps_ReturnTheirResources_AlsoForAnotherCulture()
        {
            try
            {
                // Here null stands for the default culture, and the same asserts run for each
                // culture.
                foreach (CultureInfo culture in new[] { null, new CultureInfo("de-DE") })
                {
                    ImageResources.SetResourceCulture(culture);
                    LocalizedStrings.SetResourceCulture(culture);

                    Assert.Equal(1, ImageResources.GetBitmap001().Width);
                    Assert.Equal(1, ImageResources.GetIcon().Width);
                    Assert.NotNull(ImageResources.GetStream207());
                    Assert.Equal("", LocalizedStrings.LocalizedText001());
                }
            }
            finally
            {
                // The culture is set on the types, so the setting outlasts this test. The finally
                // resets it even when an assert fails.
                ImageResources.SetResourceCulture(null);
                LocalizedStrings.SetResourceCulture(null);
            }
        }
    }
}
