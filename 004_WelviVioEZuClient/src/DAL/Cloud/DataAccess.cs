/*
 * Base class for the cloud DAL classes: GetDAO returns a new web-service client on each call and
 * replaces any construction failure with a fixed connection-error message.
 */
using System;
using WelviVio.EZu.Client.EZuService;

namespace WelviVio.EZu.Client.DAL.Cloud
{
    internal class DataAccess
    {
        internal ElvaNixWebServiceSoapClient GetDAO()
        {
            try
            {
                var client = new ElvaNixWebServiceSoapClient();
                return client;
            }
            catch (Exception ex)
            {
                throw new Exception("连接服务器失败,请检查是否正常接入互联网！");
            }
        }
    }
}
