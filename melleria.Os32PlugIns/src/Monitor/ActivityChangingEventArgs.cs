/*
 * Event data that holds a name and two MonitorState values, the current one and the new one. The
 * constructor sets all three, and afterwards they can only be read.
 */
using System;

namespace melleria.Os32PlugIns.Monitor
{
  public class ActivityChangingEventArgs : EventArgs
	{
		private string _Name="";
		private MonitorState _CurrentState;
		private MonitorState _NewState;

    public string Name { get { return _Name; } }
    public MonitorState CurrentState { get { return _CurrentState; } }
    public MonitorState NewState { get { return _NewState; } }

    public ActivityChangingEventArgs(string Name, MonitorState CurrentState, MonitorState NewState)
		{
			_Name=Name;
			_CurrentState=CurrentState;
			_NewState=NewState;
		}
	}
}
