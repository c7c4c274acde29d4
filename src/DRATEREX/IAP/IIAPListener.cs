namespace DRATEREX.IAP
{
	/* Interface that any class needs to implemented to listen to one
	or more IAP events occurring in the DPBaseProxy */
	public interface IIAPListener
	{	
		//Called when the user has access to the products that they can buy in game
		void DoSetupCompleted();
		
		//Called when the shop UI is entering (isOpen = true) or leaving (isOpen = false) the scene
		void DoToggleStoreUI( bool isOpen );

		//Called when a particular item is bought via the Store UI
		void DoItemBought( string id );
	}
}
