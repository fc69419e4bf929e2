// The popup telling that there are too many gems (Popups.GemsFull): the same popup as FullInventory.
public class FullGems : FullInventory
{
}
