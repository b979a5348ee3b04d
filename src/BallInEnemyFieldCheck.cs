/*
 * Flags a BallBehaviour as being in the enemy's half while it overlaps this trigger. EnemyScript
 * reads that flag to decide whether to chase the ball.
 */
using UnityEngine;

public class BallInEnemyFieldCheck : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Matching relies on the "(Clone)" names that Instantiate gives each ball prefab, so a
        // ball under any other name is ignored.
        if (collision.gameObject.name == "Ball(Clone)")
        {
            // Only BallBehaviour is updated. FakeBallBehaviour has its own isInEnemyField field,
            // which this trigger does not set because it looks up BallBehaviour alone.
            BallBehaviour ball = collision.GetComponent<BallBehaviour>();
            if (ball != null)
                ball.isInEnemyField = true;
        }
        if (collision.gameObject.name == "BallLila(Clone)")
        {
            BallBehaviour ball = collision.GetComponent<BallBehaviour>();
            if (ball != null)
                ball.isInEnemyField = true;
        }
        if (collision.gameObject.name == "BallGreen(Clone)")
        {
            BallBehaviour ball = collision.GetComponent<BallBehaviour>();
            if (ball != null)
                ball.isInEnemyField = true;
        }
        // The time-mode ball names go through the identical check, since time mode changes nothing
        // about field tracking.
        if (collision.gameObject.name == "BallTimeMode(Clone)")
        {
            BallBehaviour ball = collision.GetComponent<BallBehaviour>();
            if (ball != null)
                ball.isInEnemyField = true;
        }
        if (collision.gameObject.name == "BallTimeModeOrange(Clone)")
        {
            BallBehaviour ball = collision.GetComponent<BallBehaviour>();
            if (ball != null)
                ball.isInEnemyField = true;
        }
        if (collision.gameObject.name == "BallTimeModeGreen(Clone)")
        {
            BallBehaviour ball = collision.GetComponent<BallBehaviour>();
            if (ball != null)
                ball.isInEnemyField = true;
        }
    }

    /// <summary>
    /// Clearing the flag on exit is what makes the enemy stop once the ball crosses back into the
    /// player's half; each name listed on entry must also be listed here, or the flag stays set.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.gameObject.name == "Ball(Clone)")
        {
            BallBehaviour ball = collision.GetComponent<BallBehaviour>();
            if (ball != null)
                ball.isInEnemyField = false;
        }
        if (collision.gameObject.name == "BallLila(Clone)")
        {
            BallBehaviour ball = collision.GetComponent<BallBehaviour>();
            if (ball != null)
                ball.isInEnemyField = false;
        }
        if (collision.gameObject.name == "BallGreen(Clone)")
        {
            BallBehaviour ball = collision.GetComponent<BallBehaviour>();
            if (ball != null)
                ball.isInEnemyField = false;
        }
        if (collision.gameObject.name == "BallTimeMode(Clone)")
        {
            BallBehaviour ball = collision.GetComponent<BallBehaviour>();
            if (ball != null)
                ball.isInEnemyField = false;
        }
        if (collision.gameObject.name == "BallTimeModeOrange(Clone)")
        {
            BallBehaviour ball = collision.GetComponent<BallBehaviour>();
            if (ball != null)
                ball.isInEnemyField = false;
        }
        if (collision.gameObject.name == "BallTimeModeGreen(Clone)")
        {
            BallBehaviour ball = collision.GetComponent<BallBehaviour>();
            if (ball != null)
                ball.isInEnemyField = false;
        }
    }
}
