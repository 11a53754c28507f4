/*
 * Moves a CharacterController player each frame from Move, Sprint and Jump actions. Update steers
 * a camera-relative horizontal move, then runs the vertical step with buffered and coyote-time
 * jumps, then drives an optional Animator. The horizontal Move call comes first, so isGrounded
 * reflects that call. Animator parameters are set only when HasParam finds them by name.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class TPSPlayer_InputSystem : MonoBehaviour
{
    [Header("Move")] public float walkSpeed = 2.8f;
    public float runSpeed = 5.2f;

    /// <summary>
    /// The -999 start means no jump is buffered until a press sets the timer to jumpBuffer.
    /// </summary>
    private float bufferTimer = -999f;
    /// <summary>
    /// The -999 start lets the cooldown check pass on the very first jump.
    /// </summary>
    private float lastJumpAt = -999f;

    [Header("Jump/Gravity")] public float gravity = -9.81f;
    public float jumpHeight = 1.2f;

    [Header("Jump Stability")]
    [SerializeField] private float coyoteTime = 0.12f;
    [SerializeField] private float jumpBuffer = 0.12f;
    [SerializeField] private float jumpCooldown = 0.12f;

    [Header("Fall Tuning")]
    [SerializeField, Tooltip("落下中（velocity.y<0）に重力へ掛ける倍率。2.0〜2.5くらいが目安")]
    private float fallMultiplier = 2.0f;

    [SerializeField, Tooltip("ジャンプ上昇中にジャンプ鍵を離したときの重力倍率（低めジャンプ）")]
    private float lowJumpMultiplier = 2.0f;

    [SerializeField, Tooltip("下向きの最大速度（m/s）。絶対値で制限）")]
    private float maxFallSpeed = 40.0f;


    [Header("Facing")]
    [Tooltip("回転速度（度/秒）。小さいほどゆっくり向きが変わる")]
    public float turnSpeed = 360f;

    [Range(0f, 1f)]
    [Tooltip("横入力に対してどれだけ向きを合わせるか。0=全く向けない（完全ストレイフ）, 1=今まで通り")]
    public float strafeFacingWeight = 0.2f;


    /// <summary>
    /// Refilled to coyoteTime while grounded and counted down in the air, so a jump is still
    /// allowed briefly after leaving a ledge.
    /// </summary>
    private float coyoteTimer;

    private CharacterController controller;
    private Animator animator;

    private GameInput input;
    private GameInput.PlayerActions player;

    /// <summary>
    /// Only the y component is used; horizontal motion goes through a separate Move call.
    /// </summary>
    private Vector3 velocity;

    void Awake()
    {
        controller = GetComponent<CharacterController>();
        animator = GetComponentInChildren<Animator>();

        input = new GameInput();
        player = input.Player;
    }

    void OnEnable()
    {
        input.Enable();
        player.Enable();
    }

    void OnDisable()
    {
        player.Disable();
        input.Disable();
    }

    void Update()
    {
        Vector2 move = player.Move.ReadValue<Vector2>();
        bool sprint = player.Sprint.IsPressed();

        // Jump入力のバッファ
        bool jumpDown = player.Jump.WasPressedThisFrame();
        bool jumpHeld = player.Jump.IsPressed();

        if (jumpDown)
        {
            bufferTimer = jumpBuffer;
        }

        // カメラ基準の移動方向
        Transform cam = Camera.main.transform;

        // Dropping the camera's vertical tilt keeps ground speed independent of pitch.
        Vector3 forward = Vector3.Scale(cam.forward, new Vector3(1, 0, 1)).normalized;
        Vector3 right = cam.right;

        Vector3 moveDir = forward * move.y + right * move.x;
        // A full diagonal (1,1) gives length √2 and is normalized to 1, while partial stick input
        // keeps its smaller length.
        if (moveDir.sqrMagnitude > 1f) moveDir.Normalize();


        // 向き更新（横方向の影響を弱める）
        if (moveDir.sqrMagnitude > 0.0001f)
        {
            // 横入力の影響を計算して向きを決める
            Vector3 facing = forward * move.y + right * (move.x * strafeFacingWeight);
            // At strafeFacingWeight 0 with purely sideways input, facing is zero and the turn is
            // skipped. With input (1,1) and weight 0.2, facing sits about 11° from forward.
            if (facing.sqrMagnitude > 0.0001f)
            {
                Quaternion target = Quaternion.LookRotation(facing.normalized, Vector3.up);
                // At 360°/s and 60 fps, the turn is capped at 6° per frame.
                transform.rotation = Quaternion.RotateTowards(transform.rotation, target, turnSpeed * Time.deltaTime);
            }
        }

        // 移動
        float speed = sprint ? runSpeed : walkSpeed;
        controller.Move(moveDir * speed * Time.deltaTime);


        // 接地と重力
        bool isGrounded = controller.isGrounded;

        if (isGrounded) coyoteTimer = coyoteTime;
        else coyoteTimer -= Time.deltaTime;

        bool groundedForJump = isGrounded || coyoteTimer > 0f;

        // While grounded, falling speed is reset to a small constant, so gravity does not build up
        // between frames.
        if (groundedForJump && velocity.y < 0f)
            velocity.y = -2f;

        bool bufferedJump = (jumpHeight > 0f) && (bufferTimer > 0f);
        bool cooldownOk = (Time.time - lastJumpAt) >= jumpCooldown;

        if (bufferedJump && groundedForJump && cooldownOk)
        {
            lastJumpAt = Time.time;
            // Clearing the buffer and coyote time makes one press give one jump, so it cannot
            // repeat in mid-air.
            bufferTimer = -999f;
            coyoteTimer = 0f;

            // v = √(2·h·|g|): 1.2 m and -9.81 give about 4.85 m/s, reaching 1.2 m if Jump stays
            // held.
            velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);

            if (animator && HasParam("Jump"))
                animator.SetTrigger("Jump");
        }

        // 「落下を速くする＋低めジャンプにする」
        float g = gravity;

        // At exactly zero velocity with Jump held, plain gravity applies.
        if (velocity.y < 0f)
        {
            // 落下中：下向きに速く
            g *= fallMultiplier;
        }
        else if (!jumpHeld)
        {
            // 上昇中だけど鍵を離した：早めに落とす（低めジャンプ）
            g *= lowJumpMultiplier;
        }

        velocity.y += g * Time.deltaTime;

        // 終端速度（落下速度の上限）
        if (velocity.y < -maxFallSpeed)
            velocity.y = -maxFallSpeed;

        controller.Move(velocity * Time.deltaTime);

        // Counted down after the jump check, so a press stays usable for about jumpBuffer seconds.
        bufferTimer -= Time.deltaTime;

        // アニメーター
        if (animator)
        {
            // Full stick gives 0.5 when walking and 1 when sprinting, damped over 0.1 s.
            float targetSpeed = Mathf.Clamp01(move.magnitude) * (sprint ? 1f : 0.5f);

            if (HasParam("Speed"))
                animator.SetFloat("Speed", targetSpeed, 0.1f, Time.deltaTime);

            if (HasParam("Grounded"))
                animator.SetBool("Grounded", groundedForJump);

            if (HasParam("VerticalSpeed"))
                animator.SetFloat("VerticalSpeed", velocity.y);
        }
    }



    /// <summary>
    /// Scans the parameter list linearly on every call and returns false when there is no Animator.
    /// </summary>
    private bool HasParam(string name)
    {
        if (!animator) return false;

        AnimatorControllerParameter[] ps = animator.parameters;
        for (int i = 0; i < ps.Length; i++)
            if (ps[i].name == name) return true;

        return false;
    }
}
