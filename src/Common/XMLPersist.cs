using System;
using System.Collections;
using System.ComponentModel;
using System.Xml;

namespace GALDALOR.Instruments.Common
{
	/// <summary>
	/// Writes and reads settings as the child elements of an XML element.
	/// </summary>
	public class XMLPersist
	{
		private XmlElement _node;

		internal XMLPersist(XmlElement node)
		{
			_node = node;
		}

		#region Values

		/// <summary>
		/// Writes a value, by its type's converter, unless it equals its default.
		/// </summary>
		public void AddValue<T>(string name, T value, T defaultValue)
		{
			if(Equals(value, defaultValue))
				return;
			XmlElement element = _node.OwnerDocument.CreateElement(name);
			element.InnerText = TypeDescriptor.GetConverter(typeof(T)).ConvertToInvariantString(value);
			_node.AppendChild(element);
		}

		/// <summary>
		/// Reads a value into value; a missing one reads as its default.
		/// </summary>
		public void GetValue<T>(string name, ref T value, T defaultValue)
		{
			value = GetValue(name, value, defaultValue);
		}

		/// <summary>
		/// Returns a stored value, or the default when it is missing.
		/// </summary>
		public T GetValue<T>(string name, T value, T defaultValue)
		{
			XmlElement element = _node[name];
			if(element == null)
				return defaultValue;
			return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(element.InnerText);
		}

		#endregion

		#region Collections

		/// <summary>
		/// Writes each object of a collection as an element of the collection's child name.
		/// </summary>
		public void AddValue(string name, BaseCollection collection)
		{
			XmlElement element = _node.OwnerDocument.CreateElement(name);
			_node.AppendChild(element);
			foreach(BaseCollectionObject obj in collection)
			{
				XmlElement child = _node.OwnerDocument.CreateElement(collection._rootChildName);
				child.SetAttribute("Type", obj.GetType().FullName);
				element.AppendChild(child);
				obj.Persist(new XMLPersist(child), true);
			}
		}

		/// <summary>
		/// Reads a collection: a stored object whose name the collection holds is read into it;
		/// any other is made by its parameterless constructor, added, then read.
		/// </summary>
		public void GetValue(string name, BaseCollection collection)
		{
			XmlElement element = _node[name];
			if(element == null)
				return;
			foreach(XmlElement child in element.SelectNodes("*"))
			{
				XMLPersist info = new XMLPersist(child);
				BaseCollectionObject obj;
				try
				{
					obj = (BaseCollectionObject)((IBaseCollection)collection).Find(info.GetValue("Name", "", ""));
				}
				catch(ArgumentException)
				{
					obj = (BaseCollectionObject)Activator.CreateInstance(Type.GetType(child.GetAttribute("Type")), true);
					((IList)collection).Add(obj);
				}
				obj.Persist(info, false);
			}
		}

		#endregion
	}
}
