#!/bin/sh
# The sample tool: writes the arguments it was started with to arguments.txt in its folder.
echo "$@" > arguments.txt
