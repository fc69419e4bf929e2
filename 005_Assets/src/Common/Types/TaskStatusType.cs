/*
 * Names seven task status values, 0 to 6, stored as a short.
 */
namespace Common.Types
{
	public enum TaskStatusType: short
	{
	    Created      = 0,
	    Active       = 1,
	    Inprogress   = 2,
	    Done         = 3,
	    Failed       = 4,
	    Expired      = 5,
	    Closed       = 6

	}
}
