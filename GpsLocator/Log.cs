/*
 * Forwards either an exception's full ToString text or a plain message to Com.Log.
 */
using System;
using System.Web;
using GpsLocator.Data;

namespace GpsLocator
{
    public static class Log
    {
        public static void Write(Exception ex)
        {
            Com.Log(ex.ToString());
        }
        public static void Write(string message)
        {
            Com.Log(message);
        }
    }
}
