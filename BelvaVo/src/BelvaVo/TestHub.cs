/*
 * Broadcasts a string to every connected client, either from a client's hub call or, through the
 * global hub context, from server code outside the hub.
 */
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using System.Threading.Tasks;

namespace BelvaVo
{
    public class TestHub : Hub
    {
        public async Task SendMessage(string message)
        {
            Clients.All.SendAsync(message);
        }

        public static void NotifyStatusChange(string status)
        {
            GlobalHost.ConnectionManager.GetHubContext<TestHub>().Clients.All.SendAsync(status);
        }
    }
}
