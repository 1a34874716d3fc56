/*
 * Defines eAgeComparison, the result of comparing file entries, and WebDownloadEvents, a named
 * relay for one download's progress, end and error. Its public On... methods are the handlers
 * attached to a loader's events. Each forwards the sender and arguments unchanged to whatever
 * subscribes to the matching event, and does nothing when there are no subscribers.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace melleria.Update
{
  /// <summary>
  /// The first three values equal the sign of a comparison, so casting to int gives a compare-style
  /// result; Undefined (2) lies outside that range.
  /// </summary>
  public enum eAgeComparison
  {
    IsOlder       = -1,
    SameAge       =  0,
    IsYounger     =  1,
    Undefined     =  2
  }


  #region class InternetDownload (WebFileDownload)

  public class WebDownloadEvents
  {


    #region Parameter
    string _Name = "";

    #endregion Parameter




    #region Ereignisse
    private EventHandler<EventArgs> _DownloadEnd;

    public event EventHandler<EventArgs> DownloadEnd
    {
      // Subscribing null sets the backing delegate to null, which drops every handler already
      // attached; any other handler is combined with the existing ones. The other two events
      // behave the same way.
      add
      {
        if (value == null)
        {
          _DownloadEnd = value;
          return;
        }

        _DownloadEnd += value;
      }

      remove
      {
        _DownloadEnd -= value;
      }
    }


    public void OnDownloadEnd(object sender, EventArgs e)
    {
      if (_DownloadEnd != null)
        _DownloadEnd(sender, e);
    }


    //#########################


    private EventHandler<ErrorEventArgs> _DownloadError;

    public event EventHandler<ErrorEventArgs> DownloadError
    {
      add
      {
        if (value == null)
        {
          _DownloadError = value;
          return;
        }

        _DownloadError += value;
      }

      remove
      {
        _DownloadError -= value;
      }
    }


    public void OnDownloadError(object sender, ErrorEventArgs e)
    {
      if (_DownloadError != null)
        _DownloadError(sender, e);
    }




    //#########################


    private EventHandler<DownLoadProgressArgs> _DownLoadProgress;

    public event EventHandler<DownLoadProgressArgs> DownLoadProgress
    {
      add
      {
        if (value == null)
        {
          _DownLoadProgress = value;
          return;
        }

        _DownLoadProgress += value;
      }

      remove
      {
        _DownLoadProgress -= value;
      }
    }


    public void OnDownLoadProgress(object sender, DownLoadProgressArgs e)
    {
      if (_DownLoadProgress != null)
        _DownLoadProgress(sender, e);
    }


    //#########################

    public void ClearEvents()
    {
      // Drops every subscriber of all three events at once.
      _DownLoadProgress   = null;

      _DownloadEnd        = null;

      _DownloadError      = null;
    }




    //#########################
    #endregion Ereignisse



    //#########################



    #region Properties

    public string Name
    {
      get
      {
        return _Name;
      }
    }



    #endregion Properties





    #region Instantiating

    public WebDownloadEvents(string Name)
    {
      _Name                 = Name;
    }

    /// <summary>
    /// Null handler arguments are allowed; combining null leaves the matching event with no
    /// subscribers.
    /// </summary>
    public WebDownloadEvents(string Name, 
                             EventHandler<DownLoadProgressArgs> DownLoadProgress, 
                             EventHandler<EventArgs> DownloadEnd,
                             EventHandler<ErrorEventArgs> DownloadError)
    {
      _Name                = Name;

      _DownLoadProgress   += DownLoadProgress;
      _DownloadEnd        += DownloadEnd;
      _DownloadError      += DownloadError;

    }

    #endregion Instantiating



  }

  #endregion






}
