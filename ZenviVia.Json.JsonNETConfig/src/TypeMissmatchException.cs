using System;

namespace ZenviVia.Json.JsonNETConfig
{
	/// <summary>
	/// Thrown when two settings lists to merge hold values of different types.
	/// </summary>
	public class TypeMissmatchException : Exception
	{
	}
}
