/*
 * Defines only a delegate type for notification event handlers.
 */
using System.Xml.Serialization;
using System.Media;
using System.Timers;
using System.Data.SqlClient;


namespace RARates
{
    /// <summary>
    /// Handlers receive the raising object and its QINotificationEventArgs.
    /// </summary>
    public delegate void QINotificationEventHandler(object sender, QINotificationEventArgs e);

}
