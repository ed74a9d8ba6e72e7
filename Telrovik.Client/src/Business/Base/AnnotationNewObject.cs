/*
 * Builds the annotation shown when a new object of an entity type is created. The constructor
 * reads the type's EntityDisplayAttribute to form a genitive entity phrase, and it wires a command
 * that opens one fixed help page.
 */
using Telrovik.BusinessObjects.Attributes;
using Telrovik.Client.Presentation;
using Telrovik.Client.Presentation.Editor;
using Telrovik.Client.Presentation.Windows;
using System;
using System.Windows.Input;

namespace Telrovik.Client.Business.Base
{
	internal class AnnotationNewObject : AnnotationInfo
	{
		private static readonly HelpPageAttribute attribute = new HelpPageAttribute("Grundobjekte_Neuanlage", "woran-sie-noch-denken-müssen");

		public AnnotationNewObject(Type type) : base(string.Empty)
		{
			OpenHelpCommand = new RelayCommand(OnOpenHelp);
			// A type without EntityDisplayAttribute fails here with an ArgumentException, so no
			// instance is created.
			var et = Attribute.GetCustomAttribute(type, typeof(EntityDisplayAttribute)) as EntityDisplayAttribute 
				?? throw new ArgumentException(type.Name + " ist nicht mit dem EntityDisplayAttribute markiert.");
			// The genitive "s" is added for every gender except Female. For example, an article
			// "eines" and a name "Auftrags" would come from "eines" and "Auftrag".
			EntityName = et.GenitiveIndefiniteArticle + " " + et.Name + (et.Gender != Gender.Female ? "s" : "");
		}

		public string EntityName { get; }

		private async void OnOpenHelp(object parameter) => await HelpProvider.OpenHelp(attribute);

		public ICommand OpenHelpCommand { get; }
	}
}
