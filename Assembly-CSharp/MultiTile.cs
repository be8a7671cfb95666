/// <summary>
/// A tileset's auto-correct multi-tile; nothing reads its contents.
/// </summary>
[System.Serializable]
public class MultiTile {
}
