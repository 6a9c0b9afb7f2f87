/*
 * Keeps one instance running by taking ownership of a named mutex, whose name is "Local\" or
 * "Global\" followed by the 32-character uppercase hex MD5 of the given name. Start returns true
 * only when it created the mutex, and Stop releases it.
 */
using System;
using System.Text;
using System.Threading;
using System.Security.Cryptography;


namespace TrayPanels
{
	/// <summary>
	/// This class checks to make sure that only one instance of 
	/// this application is running at a time.
	/// </summary>
	public static class SingleInstance
	{
		static Mutex mutex;
		static string mutexName;

		public static string MutexName
		{
			get { return SingleInstance.mutexName; }
			set { SingleInstance.mutexName = value; }
		}

		public static bool Start(string name, bool scopeGlobal = false)
		{
			bool createdNew = false;
			
			string mutexNamePrefix = "Local\\";
			if (scopeGlobal)
			{
				// The Global prefix puts the mutex in the namespace shared by all sessions, so one
				// instance is allowed per machine rather than per session.
				mutexNamePrefix = "Global\\";
			}
			mutexName = mutexNamePrefix + CalculateMD5Hash(name);
			mutex = new Mutex(true, mutexName, out createdNew);
			
			return createdNew;
		}

		public static void Stop()
		{
			if (mutex != null)
			{
				try
				{
					// Only the thread that called Start owns the mutex; a release from any other
					// thread throws, and the exception is ignored.
					mutex.ReleaseMutex();
				}
				catch (Exception) { }
			}
		}
		
		private static string CalculateMD5Hash(byte[] inputBytes)
		{
			MD5 md5 = new MD5CryptoServiceProvider();
			byte[] hashBytes = md5.ComputeHash(inputBytes);
			// BitConverter gives "AB-CD-…"; removing the dashes leaves 32 hex characters, and
			// these are valid in a mutex name.
			return BitConverter.ToString(hashBytes).Replace("-", "");
		}

		private static string CalculateMD5Hash(string input)
		{
			byte[] inputBytes = System.Text.Encoding.UTF8.GetBytes(input);
			return CalculateMD5Hash(inputBytes);
		}
	}
}
