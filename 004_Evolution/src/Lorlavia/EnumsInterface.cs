namespace Evolution.Lorlavia
{
	/// <summary>
	/// 接口状态
	/// </summary>
	public enum InterfaceState
	{
		/// <summary>
		/// 已断开并将要处理
		/// </summary>
		ToDisposal,

		/// <summary>
		/// 连接可用
		/// </summary>
		InUse
	}

	/// <summary>
	/// 接口类型
	/// </summary>
	public enum InterfaceType
	{
		/// <summary>
		/// 发送
		/// </summary>
		Sender,

		/// <summary>
		/// 接收
		/// </summary>
		Receiver,

		/// <summary>
		/// 发送和接收
		/// </summary>
		SenderReceiver
	}
}
