/*
 * A WPF control that holds a bindable image value, sets it to the bytes of a file picked in an
 * open-file dialog, or clears it to an empty byte array. Changes reach a bound source at once,
 * since the property binds two-way on every change.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Microsoft.Win32;
using Size = System.Windows.Size;

namespace Telrovik.Client.Presentation.Controls
{
	public partial class ImageControl : UserControl
	{
		public ImageControl()
		{
			InitializeComponent();
			ChangeImageCommand = new RelayCommand(OnChangeImage, null);
			// Because default(int) is zero, removal is enabled only while Image is a byte array of
			// at least one byte; any other value disables it.
			RemoveImageCommand = new RelayCommand(OnRemoveImage, _ => Image is byte[] image && image.Length > default(int));
		}

		public static readonly DependencyProperty ImageProperty = DependencyProperty.Register("Image", typeof(object), typeof(ImageControl), new FrameworkPropertyMetadata { BindsTwoWayByDefault = true, DefaultUpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged });

		public object Image
		{
			get => GetValue(ImageProperty);
			set => SetValue(ImageProperty, value);
		}

		public static readonly DependencyProperty CanChangeImageProperty = DependencyProperty.Register("CanChangeImage", typeof(bool), typeof(ImageControl), new PropertyMetadata(true));

		public bool CanChangeImage
		{
			get => (bool)GetValue(CanChangeImageProperty);
			set => SetValue(CanChangeImageProperty, value);
		}

		public ICommand ChangeImageCommand { get; }

		private void OnChangeImage(object obj)
		{
			var dlg = new OpenFileDialog
			{
				Filter = "Bilddateien|*.jpg;*.jpeg;*.jpe;*.jfif;*.png;*.bmp"
			};

			if (dlg.ShowDialog() == true)
			{
				// A cancelled dialog leaves Image unchanged.
				Image = StreamToByteArray(dlg.OpenFile());
			}
		}

		public ICommand RemoveImageCommand { get; }

		private void OnRemoveImage(object param)
		{
			// Clearing uses an empty array rather than null, which makes the remove command's own
			// check fail.
			Image = new byte[] { };
		}

		private static byte[] StreamToByteArray(Stream input)
		{
			using (var ms = new MemoryStream())
			{
				input.CopyTo(ms);
				return ms.ToArray();
			}
		}
	}
}
