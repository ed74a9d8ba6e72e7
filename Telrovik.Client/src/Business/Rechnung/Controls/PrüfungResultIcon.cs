/*
 * Control whose dependency properties carry the details of one check result: a colour, the result
 * value, the person, a date and a comment. The properties are registered without metadata, so
 * unset values are null for the colour, person and comment, and DateTime.MinValue for the date.
 * The colour is System.Drawing.Color rather than a WPF media colour, which matters for bindings.
 * The control adds no behaviour, so how these values appear depends on its template.
 */
using Telrovik.BusinessObjects.Rechnung;
using Telrovik.BusinessObjects.Staff;
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;

namespace Telrovik.Client.Business.Rechnung.Controls
{
	internal class PrüfungResultIcon : Control
	{
		public static readonly DependencyProperty PrüfungColorProperty = DependencyProperty.Register(
			nameof(PrüfungColor),
			typeof(Color?),
			typeof(PrüfungResultIcon));

		public static readonly DependencyProperty PrüfungResultProperty = DependencyProperty.Register(
			nameof(PrüfungResult),
			typeof(PrüfungsergebnisResult),
			typeof(PrüfungResultIcon));

		public static readonly DependencyProperty PrüfungPersonProperty = DependencyProperty.Register(
			nameof(PrüfungPerson),
			typeof(PersonListDto), 
			typeof(PrüfungResultIcon));

		public static readonly DependencyProperty PrüfungDateProperty = DependencyProperty.Register(
			nameof(PrüfungDate),
			typeof(DateTime),
			typeof(PrüfungResultIcon));

		public static readonly DependencyProperty PrüfungCommentProperty = DependencyProperty.Register(
			nameof(PrüfungComment),
			typeof(string),
			typeof(PrüfungResultIcon));

		public Color? PrüfungColor
		{
			get { return (Color?)GetValue(PrüfungColorProperty); }
			set { SetValue(PrüfungColorProperty, value); }
		}

		public PrüfungsergebnisResult PrüfungResult
		{
			get { return (PrüfungsergebnisResult)GetValue(PrüfungResultProperty); }
			set { SetValue(PrüfungResultProperty, value); }
		}

		public PersonListDto PrüfungPerson
		{
			get { return (PersonListDto)GetValue(PrüfungPersonProperty); }
			set { SetValue(PrüfungPersonProperty, value); }
		}

		public DateTime PrüfungDate
		{
			get { return (DateTime)GetValue(PrüfungDateProperty); }
			set { SetValue(PrüfungDateProperty, value); }
		}

		public string PrüfungComment
		{
			get { return (string)GetValue(PrüfungCommentProperty); }
			set { SetValue(PrüfungCommentProperty, value); }
		}
	}
}
