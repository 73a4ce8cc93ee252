/// <summary>
/// Data shapes for arena responses: each response type inherits the int field res from ResBase and
/// adds one array of ArenaRank or ArenaRecord entries, and both entry types have a copy constructor
/// that copies every field from another instance.
/// </summary>
public class ResBase {
  public int res;
}

public class ResArenaRankingAll : ResBase {
  public ArenaRank[] arank;
}

public class ResArenaRankingFriend : ResBase {
  public ArenaRank[] frank;
}

public class ArenaRank {
  public uint arank;
  public string name;
  public uint rank;
  public uint uid;
  public ulong oid;
  public uint apt;
  public uint wnum;
  public uint lnum;

  public ArenaRank() { }

  public ArenaRank(ArenaRank rank) {
    this.arank = rank.arank;
    this.name = rank.name;
    this.rank = rank.rank;
    this.uid = rank.uid;
    this.oid = rank.oid;
    this.apt = rank.apt;
    this.wnum = rank.wnum;
    this.lnum = rank.lnum;
  }
}

public class ResArenaRecord : ResBase {
  public ArenaRecord[] records;
}

public class ArenaRecord {
  public enum Stat {
    Aggregate = 0,
    Result = 1,
  }

  public int aid;
  public string name;
  public int stat;

  public ArenaRecord() { }
  /// <summary>
  /// record and record.name must be non-null: string.Copy throws ArgumentNullException on null,
  /// whereas the ArenaRank copy constructor just shares the name reference.
  /// </summary>
  public ArenaRecord(ArenaRecord record) {
    this.aid = record.aid;
    this.name = string.Copy(record.name);
    this.stat = record.stat;
  }
}
