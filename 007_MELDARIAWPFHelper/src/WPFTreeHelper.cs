/*
 * Searches WPF element trees by type. EnumElements climbs the logical tree to its root and
 * collects every matching element below it, including those in windows owned by a root window.
 * EnumVisualElements walks the visual tree instead.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace MELDARIA.WPFHelper
{
	public class WPFTreeHelper
	{
		public static void EnumChildren(List<FrameworkElement> lstElement, Type type, DependencyObject myElement)
		{
			if(type.IsInstanceOfType(myElement))
			{
				// Matching is by runtime type, so subclasses of type are included. A match that is
				// not a FrameworkElement is added as null.
				lstElement.Add(myElement as FrameworkElement);
			}

			System.Collections.IEnumerable children = LogicalTreeHelper.GetChildren(myElement);
			if (children == null)
			{
				return ;
			}

			// Children that are not DependencyObjects, such as plain strings, are skipped.
			foreach (object obj in children)
			{
				DependencyObject child = obj as DependencyObject;
				if (child != null)
				{
					EnumChildren(lstElement, type, child);
				}
			}
		}

		static private DependencyObject GetRoot(DependencyObject obj)
		{
			DependencyObject root = null;
			while (obj != null)
			{
				root = obj;
				obj = LogicalTreeHelper.GetParent(obj);
			}
			return root;
		}

		public static List<FrameworkElement> EnumElements(FrameworkElement myElement, Type type)
		{
			DependencyObject me = GetRoot(myElement);

			List<FrameworkElement> lstElement = new List<FrameworkElement>();
			EnumChildren(lstElement, type, me);

			Window window = me as Window;
			if (window != null)
			{
				WindowCollection wins = window.OwnedWindows;
				foreach (Window win in wins)
				{
					EnumChildren(lstElement, type, win);
				}
			}
			return lstElement;
		}

		public static List<childType> EnumVisualElements<childType>(
										List<childType> lstElement, 
										DependencyObject myElement) where childType : DependencyObject
		{
			if(lstElement == null)
			{
				lstElement = new List<childType>();
			}

			for (int i = 0; i < VisualTreeHelper.GetChildrenCount(myElement); ++i)
			{
				DependencyObject child = VisualTreeHelper.GetChild(myElement, i);
				if (child != null)
				{
					// Recursion stops at the first match on each branch, so elements of childType
					// nested inside a match are not collected.
					if (typeof(childType).IsInstanceOfType(child))
					{
						lstElement.Add(child as childType);
					}
					else
					{
						EnumVisualElements<childType>(lstElement, child);
					}
				}
			}
			return lstElement;
		}
	}
}
