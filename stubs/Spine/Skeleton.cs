// Stand-in for the Spine runtime's Skeleton, Slot and SlotData: skin, slot attachments, slot colours and flip as plain state.
using System.Collections.Generic;

namespace Spine
{
	public class SlotData
	{
		public string name;
	}

	public class Slot
	{
		public SlotData Data;
		public string attachmentName;
		public float r = 1, g = 1, b = 1, a = 1;
	}

	public class Skeleton
	{
		public bool FlipX;
		public string skinName;
		// Skeleton data is not loaded: a slot comes into being when an attachment is first set on it.
		public List<Slot> Slots { get; } = new List<Slot>();

		public void SetSkin(string skinName) => this.skinName = skinName;

		public void SetAttachment(string slotName, string attachmentName)
		{
			Slot slot = Slots.Find(s => s.Data.name == slotName);
			if (slot == null) Slots.Add(slot = new Slot { Data = new SlotData { name = slotName } });
			slot.attachmentName = attachmentName;
		}
	}
}
