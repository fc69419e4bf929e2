/*
 * Rating list screen: param[0] must be a boxed RatingType, which sets the title and loads the
 * list.
 */
using Common.Types;

public class RatingListUIScreen : UIScreen
{
    public RatingController ratingList;

    public override void Open(object[] param)
    {
        var type = (RatingType) param[0];
        title = EnumExtensions.Name(type);
        ratingList.SetRatingType(type);
    }
}
