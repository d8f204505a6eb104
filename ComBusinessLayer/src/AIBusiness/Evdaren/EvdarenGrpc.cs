/*
 * The connection that AiGrpc drives. Connect starts the vendor's local recognition program
 * through OpenApiQuery (port, vendor key and vendor code on its command line) and waits until its
 * gRPC channel is Ready; GetAIClient hands out the client of the current connection, or null while
 * there is none. The three handlers are OpenApiQuery's callbacks: connected when the channel is
 * Ready, disconnected after each run of the program ends, offline when the session ends.
 */
using ComBusinessLayer.AIBusiness.LocalBo;
using EvdaRen.ZalvaVel;

namespace ComBusinessLayer.AIBusiness.Evdaren
{
    internal class EvdarenGrpc
    {
        private readonly OpenApiQuery openApiQuery = new OpenApiQuery();

        public EvdaRenAiFood.EvdaRenAiFoodClient GetAIClient()
        {
            return openApiQuery.Client;
        }

        public bool Connect(string vendorCode, string vendorKey, string programRoot)
        {
            return openApiQuery.Init(vendorKey, vendorCode, programRoot);
        }

        public void SetConnectedStateHandler(OpenApiQuery.ProcessCallback handler)
        {
            openApiQuery.StartServerProcessCb = handler;
        }

        public void SetDisconnectedStateHandler(OpenApiQuery.ProcessCallback handler)
        {
            openApiQuery.ExitCb = handler;
        }

        public void SetOfflineHandler(OpenApiQuery.ProcessCallback handler)
        {
            openApiQuery.EndServerProcessCb = handler;
        }
    }
}
