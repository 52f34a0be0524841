/*
 * Lists the tutorial's steps in their declared order, numbered from 0. Thirteen skills each get
 * three consecutive members: an Explain, an Await and a Congratulate step. TutorialComplete closes
 * the list.
 */
using UnityEngine;

public enum TutorialSteps
{
    ExplainMovingRight,
    AwaitMovingRight,
    CongratulateMovingRight,
    ExplainStoppingFromMovingRight,
    AwaitStoppingFromMovingRight,
    CongratulateStoppingFromMovingRight,
    ExplainMovingLeft,
    AwaitMovingLeft,
    CongratulateMovingLeft,
    ExplainStoppingFromMovingLeft,
    AwaitStoppingFromMovingLeft,
    CongratulateStoppingFromMovingLeft,
    ExplainFlapping,
    AwaitFlapping,
    CongratulateFlapping,
    ExplainPersistentFlapping,
    AwaitPersistentFlapping,
    CongratulatePersistentFlapping,
    ExplainStomping,
    AwaitStomping,
    CongratulateStomping,
    ExplainMovingRightWithEgg,
    AwaitMovingRightWithEgg,
    CongratulateMovingRightWithEgg,
    ExplainStoppingWithEgg,
    AwaitStoppingWithEgg,
    CongratulateStoppingWithEgg,
    ExplainFlyingRightWithEgg,
    AwaitFlyingRightWithEgg,
    CongratulateFlyingRightWithEgg,
    ExplainFlyingInPlaceWithEgg,
    AwaitFlyingInPlaceWithEgg,
    CongratulateFlyingInPlaceWithEgg,
    ExplainLanding,
    AwaitLanding,
    CongratulateLanding,
    ExplainCombinedSkills,
    AwaitCombinedSkillsCompletion,
    CongratulateCombinedSkillsCompletion,
    /// <summary>
    /// TutorialComplete has value 39, because the thirteen triplets take the values 0 to 38.
    /// </summary>
    TutorialComplete
}
