/*
 * Holds the functions key for API request headers; first use also forces TLS 1.2 connections.
 */
using MileNor.Core.Activity;

namespace MileNor.Core.ClientAPIs
{
  internal class APIs
  {
    public static readonly string FunctionKey;

    static APIs()
    {
      FunctionKey = "<function-key>";
      System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;
    }
  }
}
