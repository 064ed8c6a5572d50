using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Shows a random sum, fills the option buttons and applies the result of the chosen answer.
/// </summary>
public class QuestionManager : MonoBehaviour {
    public Text questionText;
    public Button[] optionButtons;

    private int x;
    private int y;
    private char op;
    private int correctAnswer;
    private GameObject player;

    public GameObject pauseUI;
    private WrongIndicator wrongInd;

    private bool isActivePause;

    void Start() {
        wrongInd = GameObject.FindGameObjectWithTag("WrongIndicator").GetComponent<WrongIndicator>();
        player = GameObject.FindGameObjectWithTag("Player");
        // Generate the initial question
        GenerateQuestion();
    }

    void Update(){
        // Read each frame so the J, K and L shortcuts are ignored while the pause panel shows.
        isActivePause = pauseUI.activeInHierarchy;

        // Check if the 'J' key is pressed
        if (Input.GetKeyDown(KeyCode.J) && !isActivePause){
            // Call the Button1Clicked function
            Button1Clicked();
        }

        // Check if the 'K' key is pressed
        if (Input.GetKeyDown(KeyCode.K) && !isActivePause){
            // Call the Button2Clicked function
            Button2Clicked();
        }

        // Check if the 'L' key is pressed
        if (Input.GetKeyDown(KeyCode.L) && !isActivePause){
            // Call the Button3Clicked function
            Button3Clicked();
        }
    }

    void GenerateQuestion()
    {
        // Generate random numbers and operator
        x = Random.Range(1, 10);
        // Range(1, 10) on ints excludes 10, so each operand is 1 to 9.
        y = Random.Range(1, 10);
        // Subtraction can give a negative answer, e.g. 3 - 8 = -5.
        op = GetRandomOperator();

        // Calculate the correct answer based on the operator
        switch (op)
        {
            case '+':
                correctAnswer = x + y;
                break;
            case '-':
                correctAnswer = x - y;
                break;
            case '*':
                correctAnswer = x * y;
                break;
            // Unreachable, since GetRandomOperator only returns the three handled operators.
            default:
                break;
        }

        // Update the question text with the operator
        questionText.text = string.Format("{0} {1} {2} = ?", x, op, y);

        // Generate options
        int[] options = GenerateOptions(correctAnswer);

        // Update the option button texts
        for (int i = 0; i < optionButtons.Length; i++)
        {
            // Answers are read back from these labels, so each must show a bare integer for
            // int.Parse.
            optionButtons[i].GetComponentInChildren<Text>().text = options[i].ToString();
        }
    }

    char GetRandomOperator(){
        char[] operators = { '+', '-', '*' };
        // Each operator has an equal chance of one in three.
        return operators[Random.Range(0, operators.Length)];
    }

    /// <summary>
    /// Slot 0 holds the answer and the others are wrong values within 5 of it, then all are
    /// shuffled.
    /// </summary>
    int[] GenerateOptions(int correctAnswer){
        // Generate 3 options including the correct one
        int[] options = new int[optionButtons.Length];

        for (int i = 0; i < optionButtons.Length; i++){
            if (i == 0){
                options[i] = correctAnswer;
            }
            else{
                int randomOption = correctAnswer;
                // Repeat until the value differs from the answer, so no distractor equals the
                // correct one.
                while (randomOption == correctAnswer){
                    // The upper bound is exclusive, so values run from answer - 5 to answer + 5;
                    // two distractors may still match each other.
                    randomOption = Random.Range(correctAnswer - 5, correctAnswer + 6);
                }
                options[i] = randomOption;
            }
        }
        // Shuffle the options
        for (int i = 0; i < options.Length; i++)
        {
            int temp = options[i];
            // Choosing only from i onward gives a Fisher-Yates shuffle, so the correct answer can
            // land in any slot.
            int randomIndex = Random.Range(i, options.Length);
            options[i] = options[randomIndex];
            options[randomIndex] = temp;
        }

        return options;
    }

    /// <summary>
    /// Every answer, right or wrong, moves on to a new question.
    /// </summary>
    public void CheckAnswer(int selectedAnswer){
        Debug.Log(selectedAnswer);

        if (selectedAnswer == correctAnswer){
            
            // Assumes the player still exists with a PlayerAttack component.
            player.GetComponent<PlayerAttack>().Attack();

            Debug.Log("Correct!");
        }
        else{
            // A wrong answer both flashes the indicator and costs one point of player health.
            wrongInd.StartTransition();
            if (player.GetComponent<Health>() != null)
            {
                player.GetComponent<Health>().Damage(1);                
            }
            Debug.Log("Incorrect!");
        }

        // Generate a new question for the next round
        GenerateQuestion();
    }

    // Add separate methods for each button click event
    public void Button1Clicked()
    {
        // Get the text from the first option button as int
        string buttonText = optionButtons[0].GetComponentInChildren<Text>().text;

        // Call CheckAnswer with the selected answer
        CheckAnswer(int.Parse(buttonText));
    }

    /// <summary>
    /// Hard-coded indexes 0 to 2 assume at least three option buttons.
    /// </summary>
    public void Button2Clicked()
    {
        // Get the text from the second option button as int
        string buttonText = optionButtons[1].GetComponentInChildren<Text>().text;

        // Call CheckAnswer with the selected answer
        CheckAnswer(int.Parse(buttonText));
    }

    public void Button3Clicked()
    {
        // Get the text from the third option button as int
        string buttonText = optionButtons[2].GetComponentInChildren<Text>().text;

        // Call CheckAnswer with the selected answer
        CheckAnswer(int.Parse(buttonText));
    }
}
