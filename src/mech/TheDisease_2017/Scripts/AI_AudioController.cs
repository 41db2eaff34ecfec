// The sound player on enemies, doors, drops, projectiles and the exit: PlayerAudioController's 3D one-shots,
// with Initialize for the callers that play before Start has run.
public class AI_AudioController : PlayerAudioController {
}
