/*
 * Menu entries come in two kinds. A plain item holds a title, a command and a data object. A
 * setting item cycles one property of its data object through a list of {value, text} pairs and
 * writes each choice back by reflection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
 
namespace MVPSystem
{
	public class MenuItem 
	{
		public object Command;
		public string Title;	// Title for menu (Windows)
		public object Data;		// For user data
		public MenuItem(string title, object command, object data) {
			Title = title; Data = data; Command = command;
		}
		public override string ToString()
		{
			return Title;
		}

	}

	/// <summary>
	/// Summary description for SettingMenuItem.
	/// </summary>
	public class SettingMenuItem : MenuItem
	{
		private IList m_values;
		private int m_currentIndex;
		private string m_prop;
		public SettingMenuItem(string title, object setting, string prop, IList values) : base(title, null, setting) {
			m_values = values;
			m_prop = prop;
			object val = Get();
			// Picks the pair whose value equals the property's present value; with no match the
			// index stays 0.
			for(int i=0; i<values.Count; i++) {
				object[] o = (object[])values[i];
				if(o[0].Equals(val))
					m_currentIndex = i;
			}
		}
		public string CurrentValueText {
			get {
				return ((Object[])m_values[m_currentIndex])[1].ToString();
			}
		}
		public object CurrentValue {
			get {
				return ((Object[])m_values[m_currentIndex])[0];
			}
		}
		public override string ToString()
		{
			return Title + " : " + CurrentValueText;
		}
		public void NextSetting() {
			// Wraps around: with 4 values, index 3 goes to 0, and PreviousSetting sends 0 to 3.
			m_currentIndex = (m_currentIndex + 1) % m_values.Count;
			Set();
		}
		public void PreviousSetting() {
			m_currentIndex--;
			if(m_currentIndex < 0)
				m_currentIndex = m_values.Count-1;
			Set();
		}
		protected void Set() {
			Type t = Data.GetType();
			// Each step writes to the data object at once, so there is no separate apply step.
			t.GetProperty(m_prop).SetValue(Data,CurrentValue,null);
		}
		protected object Get() {
			Type t = Data.GetType();
			return t.GetProperty(m_prop).GetValue(Data,null);
		}
	}
}
