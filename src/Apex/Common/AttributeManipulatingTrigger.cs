using UnityEngine;
namespace Apex.Common
{
	using Apex;
	using Apex.Common;

	/// <summary>
	/// Sets and/or removes attributes on entry/exit.
	/// </summary>
	[AddComponentMenu ( "Apex/Triggers/Attribute Manipulating Trigger" )]
	[ApexComponent ( "Triggers" )]
	public class AttributeManipulatingTrigger : MonoBehaviour
	{
		/// <summary>
		/// When the trigger should run.
		/// </summary>
		public enum Trigger
		{
			/// <summary>
			/// On entry only.
			/// </summary>
			OnEnter 	= 1,
			/// <summary>
			/// On exit only.
			/// </summary>
			OnExit		= 2,
			/// <summary>
			/// Both on entry and exit.
			/// </summary>
			Both		= OnEnter | OnExit
		}

		/// <summary>
		/// Masks are stored as int for serialization. The properties cast them to AttributeMask.
		/// </summary>
		[SerializeField, AttributeProperty ( "Applies", "The attribute mask applied when this trigger is triggered." )]
		int				_applies;
		[SerializeField, AttributeProperty ( "Removes", "The attribute mask removed when this trigger is triggered." )]
		int				_removes;
		/// <summary>
		/// When the trigger behaviour should happen, on entry, exit or both.
		/// </summary>
		[Tooltip ( "When the trigger behaviour should happen, on entry, exit or both." )]
		public Trigger	updateOn	= Trigger.Both;

		/// <summary>
		/// The attribute mask applied when this trigger is triggered.
		/// </summary>
		public AttributeMask applies
		{
			get { return ( AttributeMask ) _applies; }
			set { _applies	= ( int ) value; }
		}

		/// <summary>
		/// The attribute mask removed when this trigger is triggered.
		/// </summary>
		public AttributeMask removes
		{
			get { return ( AttributeMask ) _removes; }
			set { _removes	= ( int ) value; }
		}

		static void Apply ( Collider other, int apply, int remove )
		{
			var agent	= other.GetComponent<AttributedComponent> ();
			// Colliders without an AttributedComponent are ignored.
			if ( agent == null )
			{
				return;
			}

			// Apply comes before remove, so a bit present in both masks ends up cleared.
			agent.attributes |= ( AttributeMask ) apply;
			agent.attributes &= ~( ( AttributeMask ) remove );
		}

		/// <summary>
		/// Triggered on entry.
		/// </summary>
		/// <param name="other">Other.</param>
		void OnTriggerEnter ( Collider other )
		{
			// Bit test that is true for both OnEnter and Both.
			if ( ( updateOn & Trigger.OnEnter ) > 0 )
			{
				Apply ( other, _applies, _removes );
			}
		}

		/// <summary>
		/// Triggered on exit.
		/// </summary>
		/// <param name="other">Other.</param>
		void OnTriggerExit ( Collider other )
		{
			// With OnExit alone, exit applies the masks as entry would. With Both, they are
			// swapped.
			if ( updateOn == Trigger.OnExit )
			{
				Apply ( other, _applies, _removes );
			}
			else if ( ( updateOn & Trigger.OnExit ) > 0 )
			{
				// The swap clears what entry set and sets what entry cleared, whatever the prior
				// values. For example, with applies 01 and removes 10, entry yields 01 and exit
				// yields 10.
				Apply ( other, _removes, _applies );
			}
		}

	}
}
