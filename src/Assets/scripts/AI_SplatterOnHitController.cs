// Hit_Manager's name for the blood splatter on hit: AI_SplatterOnHit, which does that work.
public class AI_SplatterOnHitController : AI_SplatterOnHit {
}
