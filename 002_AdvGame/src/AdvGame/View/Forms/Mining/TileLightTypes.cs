namespace AdvGame.View.Forms.Mining{
	/// <summary>
	/// InValid is 10, so an unset field reads LeftLight rather than InValid.
	/// </summary>
	public enum TileLightTypes{
		LeftLight,           //左侧光
		UpLight,             //上侧光
		RightLight,          //右测光
		DownLight,           //下侧光
		LeftUpLight,         //左上光（断增减）
		RightUpLight,        //右上光（断增减）
		LeftDownLight,       //左下光（断增减）
		RightDownLight,      //右下光(断增减)
		All,                 //全光（断增减）
		Dark,                //全部非光（断增减）
		InValid,             //无
		LeftUpPointLight,    //左上角点光
		RightUpPointLight,   //右上角点光
		LeftDownPointLight,  //左下角点光
		RightDownPointLight, //右下角点光
		LeftUpRightDownLight,
		RightUpLeftDownLight,
	}
}
