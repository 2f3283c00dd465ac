/*
 * Base class that raises PropertyChanged for a named property; in DEBUG builds it first checks the
 * name against the instance's properties and asserts when none matches.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;

namespace Common.Controls
{
	/// <summary>
	/// 通知属性改变的抽象类
	/// </summary>
	[Serializable]
	public abstract class NotifyProperty:INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		[Conditional("DEBUG")]
		[DebuggerStepThrough]
		private void VerifyPropertyName(string propertyName)
		{
			if (TypeDescriptor.GetProperties(this)[propertyName] == null)
				Debug.Fail("Invalid property name: " + propertyName);
		}

		public  void OnPropertyChanged(string propertyName)
		{
			VerifyPropertyName(propertyName);

			// Copying the handler keeps an unsubscribe between the check and the call from nulling
			// it.
			var handler = PropertyChanged;
			if (null != handler)
			{

				handler(this, new PropertyChangedEventArgs(propertyName));

			}
		}
	}
}
