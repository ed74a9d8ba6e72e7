/*
 * Control item that turns a person's picture into a WPF image for display and printing. It accepts
 * two kinds of value: a resource path string or raw image bytes. It also exposes the cached server
 * picture through PersonPictureProvider.
 */
using System.ComponentModel.DataAnnotations;
using Telrovik.BusinessObjects.Staff;
using Telrovik.Client.Presentation.Editor.ControlItems;
using Telrovik.Client.Presentation.Print;
using System;
using System.IO;
using System.Windows.Media.Imaging;
using System.Drawing;
using Telrovik.Client.Extensions;
using System.Windows.Resources;

namespace Telrovik.Client.Business.Staff
{
    [ControlItemPrinter(typeof(PersonImageItem.PersonImagePrinter))]
    partial class PersonImageItem : ControlItem
    {
        public PersonImageItem(object sourceObject, string property, DisplayAttribute displayAttribute = null)
            : base(sourceObject, property, displayAttribute, null)
        { }

        /// <summary>
        /// Casts SourceObject to PersonListDto, so the item must wrap a person list entry; every
        /// read goes through the provider's disk cache.
        /// </summary>
        public System.Windows.Media.ImageSource CachedImageSource
            => PersonPictureProvider.GetPictureSource(person: (PersonListDto)this.SourceObject);

        public BitmapSource Image
        {
            get
            {
                if(this.Value is string)
                {
                    StreamResourceInfo valueResource = System.Windows.Application.GetResourceStream(new Uri("pack://application:,,," + this.Value?.ToString(), UriKind.RelativeOrAbsolute));
                    using (MemoryStream ms = new MemoryStream())
                    {
                        valueResource.Stream.CopyTo(ms);
                        // The copy leaves the stream at its end, so it is rewound before decoding.
                        ms.Position = 0;
                        return System.Drawing.Image.FromStream(ms).ToBitmapImage();
                    }
                }
                else if(this.Value is byte[] bytes && bytes.Length > 0)
                    using (MemoryStream ms = new MemoryStream((byte[])this.Value))
                        return System.Drawing.Image.FromStream(ms).ToBitmapImage();

                // Null values, empty byte arrays and any other value type give no image.
                return null;
            }
        }

        private partial class PersonImagePrinter : IControlItemHeaderPrinter<PersonImageItem>
        {
            const double maxImageHeight = 120;

            public PersonImagePrinter() : base() { }
        }
    
    }
}
