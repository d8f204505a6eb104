
namespace ComBusinessLayer.AIBusiness.Evdaren
{
	/// <summary>
	/// EvdaRenAI-GRPC连接服务状态
	/// </summary>
	public delegate void DelegateEvdaRenAIGrpcConnectedFunc();


}
