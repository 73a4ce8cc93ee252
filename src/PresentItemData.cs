/*
 * Implements IPresentItemData as a simple holder of item type, sequence id and count, readable
 * only through the properties. The using static directive lets PresentItemType be written without
 * the GameConfig prefix.
 */
using static GameConfig;

public class PresentItemData : IPresentItemData {
    private PresentItemType item_type;
    private uint seq_id;
    private uint num;

    /// <summary>
    /// Private, so every instance must be given an item type and seq id.
    /// </summary>
    private PresentItemData() { }
    public PresentItemData( PresentItemType item_type, uint seq_id ) {
        this.item_type = item_type;
        this.seq_id = seq_id;
    }

    /// <summary>
    /// Chains to the two-argument constructor for type and id, then sets num; the two-argument form
    /// leaves num at 0.
    /// </summary>
    public PresentItemData( PresentItemType item_type, uint seq_id, uint num )
        : this( item_type, seq_id ) {
        this.num = num;
    }

    public uint SeqId { get { return this.seq_id; } }
    public PresentItemType ItemType { get { return this.item_type; } }
    public uint Num { get { return this.num; } }
}
