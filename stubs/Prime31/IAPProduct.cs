// Stand-in for the store plug-in's product record (Prime31.IAPProduct) that
// src/ExternalData.MasterData.cs reads: the price text of a store product. Nothing creates one
// here: the store stand-in sells nothing.
namespace Prime31
{
	public class IAPProduct
	{
		public string price;
	}
}
